/*
 * Maps world positions into a rotating, zoomed minimap. LateUpdate takes the target's right and
 * forward directions, flattened onto the ground plane, as the map axes. transformPosition projects
 * a world point's offset from the target onto those axes and scales it by the zoom level, and
 * moveInside clamps a point to the map rectangle read in Start.
 */
using UnityEngine;

public class Minimap : MonoBehaviour
{
	public Transform _target;
	public float _zoomLevel;
	Rect _mapRect;

	Vector2 _xRotationVector = Vector2.right;
	Vector2 _yRotationVector = Vector2.up;

	void Start ()
	{
		_mapRect = GetComponent<RectTransform> ().rect ;
	}

	void LateUpdate ()
	{
		_xRotationVector = new Vector2 (_target.right.x, -_target.right.z);
		_yRotationVector = new Vector2 (-_target.forward.x, _target.forward.z);
	}

	public Vector2 transformPosition (Vector3 _localPosition)
	{
		Vector3 _relativePosition = _localPosition - _target.position;
		Vector2 _localTargetPoint = _relativePosition.x * _xRotationVector;

		_localTargetPoint += _relativePosition.z * _yRotationVector;
		_localTargetPoint *= _zoomLevel;

		return _localTargetPoint;
	}

	public Vector2 moveInside (Vector2 _point)
	{
		_point = Vector2.Max (_point, _mapRect.min);
		_point = Vector2.Min (_point, _mapRect.max);

		return _point;
	}
}
