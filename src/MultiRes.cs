/*
 * Scales this object once at start by the configured ratio, stretching y by the screen's
 * width-to-height ratio and setting the z scale to zero.
 */
using UnityEngine;

public class MultiRes : MonoBehaviour
{
	[SerializeField]
	private Vector2 _scaleRation;

	private float _widthToHeightRation;
	void Start ()
	{
		setScale ();
	}

	void setScale ()
	{
		// Computed in floats; e.g. 1920/1080 gives 1.78.
		_widthToHeightRation = (float)Screen.width / Screen.height;
		transform.localScale = new Vector3 (_scaleRation.x, _scaleRation.y * _widthToHeightRation, 0f);
	}
}
