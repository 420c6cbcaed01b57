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
		// Integer division truncates the ratio; e.g. 1920/1080 gives 1.
		_widthToHeightRation = Screen.width / Screen.height;
		transform.localScale = new Vector3 (_scaleRation.x, _scaleRation.y * _widthToHeightRation, 0f);
	}
}
