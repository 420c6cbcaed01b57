/*
 * Each LateUpdate, places this UI marker on the minimap by turning the target's world position
 * into map coordinates, then pins it to the map's edge when it falls outside.
 */
using UnityEngine;

public class Blip : MonoBehaviour
{
	public Transform _target;

	[SerializeField]
	private Minimap _localMap;

	private RectTransform _localRectTransform;

	void Start ()
	{
		_localMap = GetComponentInParent<Minimap> ();
		_localRectTransform = GetComponent<RectTransform> ();

		_localRectTransform.localScale = new Vector3 (1f, 1f, 1f);
	}

	void LateUpdate ()
	{
		Vector2 _localPosition = _localMap.transformPosition (_target.position);
		_localPosition = _localMap.moveInside (_localPosition);

		_localRectTransform.localPosition = _localPosition;
	}
}
