/*
 * Keeps the player inside a box for each level. Start picks the minimum and maximum corners for
 * the saved level from two arrays, and Update clamps each axis of the player's position to them
 * every frame.
 */
using UnityEngine;

public class PlayerBounds : MonoBehaviour
{
	[SerializeField]
	private int _currentIndex;
	[SerializeField]
	private Vector3 _gizmoCentralPosition;
	[SerializeField]
	private Vector3 _localGizmoScale;
	[SerializeField]
	private Vector3 _minPosition;
	[SerializeField]
	private Vector3 _maxPosition;
	[SerializeField]
	private Transform _player;

	[SerializeField]
	private Vector3 _localClampedVector;

	[SerializeField]
	private Vector3[] _localMinClamping = new Vector3[11];

	[SerializeField]
	private Vector3[] _localMaxClamping = new Vector3[11];

	void Start ()
	{
		_minPosition = _localMinClamping [PlayerPrefs.GetInt ("Level", 1) - 1];
		_maxPosition = _localMaxClamping [PlayerPrefs.GetInt ("Level", 1) - 1];
	}

	void Update ()
	{
		_localClampedVector.x = Mathf.Clamp (_player.position.x, _minPosition.x, _maxPosition.x);
		_localClampedVector.y = Mathf.Clamp (_player.position.y, _minPosition.y, _maxPosition.y);
		_localClampedVector.z = Mathf.Clamp (_player.position.z, _minPosition.z, _maxPosition.z);

		_player.transform.position = _localClampedVector;
	}
}
