/*
 * Orbits the scene object named Camera Rotation Point. While no drag is active, yaw drifts at a
 * default speed, and a drag adds the pointer delta to yaw and pitch. Both angles are clamped to
 * inspector limits, and each frame the pivot's rotation is slerped toward them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainCameraSwipe : MonoBehaviour, IDragHandler,IBeginDragHandler,IEndDragHandler
{
	[SerializeField]
	private float _defaultRotationSpeed;
	[SerializeField]
	private float _draggedRotationSpeed;
	[SerializeField]
	private float _rotationSmoothingFactor;
	[SerializeField]
	private float _minYRotation;
	[SerializeField]
	private float _maxYRoation;
	[SerializeField]
	private float _minXRotation;
	[SerializeField]
	private float _maxXRotation;


	Transform _cameraRotationPoint;
	Quaternion _localRoation;
	float _x;
	float _y;

	bool _draggingStatus;

	void Start ()
	{
		_cameraRotationPoint = GameObject.Find ("Camera Rotation Point").transform;
	}

	void Update ()
	{
		if (!_draggingStatus) {
			defaultDragging ();	
		}
		cameraRotation ();
	}

	void defaultDragging ()
	{
		// With a positive speed, yaw climbs until it reaches the max limit and stays there until a
		// drag lowers it.
		_x += (1 * _defaultRotationSpeed * Time.deltaTime);
		_x = clampRotation (_x, _minYRotation, _maxYRoation);
	}

	void cameraRotation ()
	{
		_localRoation = Quaternion.Euler (_y, _x, 0);
		_cameraRotationPoint.rotation = Quaternion.Slerp (_cameraRotationPoint.rotation, _localRoation, Time.deltaTime * _rotationSmoothingFactor);
	}

	public void OnBeginDrag (PointerEventData _localData)
	{
		_draggingStatus = true;
	}

	public void OnDrag (PointerEventData _localData)
	{
		// The delta is the finger's movement since the last drag event, so the turn follows the
		// finger alone, whatever the frame rate.
		_x += _localData.delta.x * _draggedRotationSpeed;
		_y += _localData.delta.y * _draggedRotationSpeed;

		_x = clampRotation (_x, _minYRotation, _maxYRoation);
		_y = clampRotation (_y, _minXRotation, _maxXRotation);
	}

	public void OnEndDrag (PointerEventData _localData)
	{
		_draggingStatus = false;
	}

	public float clampRotation (float _currentAngle, float _minValue, float _maxValue)
	{
		// One subtraction of 360, so 370 becomes 10 before the range clamp.
		if (_currentAngle > 360) {
			_currentAngle -= 360;
		}

		if (_currentAngle < -360) {
			_currentAngle += 360;
		}

		return Mathf.Clamp (_currentAngle, _minValue, _maxValue);
	}
}
