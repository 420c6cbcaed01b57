/*
 * Feeds smoothed input into three animators each frame. Device tilt from CustomTiltSideWays and
 * the Tilt Horizontal axis drive the parent and child animators, and the joystick axes drive the
 * third. Each value is eased toward its target and clamped before it is written as an animator
 * float. Start computes the parameter name hashes into static fields and finds the animators by
 * the tags set in the inspector and the tilt component by the Custom Tilt tag.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Hashes : MonoBehaviour
{
	//Accelerometer instance..
	[SerializeField]
	private string _parentContainerTag;
	[SerializeField]
	private string _childContainerTag;
	[SerializeField]
	private string _thirdContainertag;
	[SerializeField]
	private float _minMotionFiledValue;
	[SerializeField]
	private float _maxMotionFieldValue;
	[SerializeField]
	private float _centralValue;
	[SerializeField]
	private float _smoothingIncrease;
	[SerializeField]
	private float _smoothingDecrease;



	//Joystick instance..
	[SerializeField]
	private float _neutralValue;
	[SerializeField]
	private float _minJValue;
	[SerializeField]
	private float _maxJValue;
	[SerializeField]
	private float _jSmoothingIncrease;
	[SerializeField]
	private float _jSmoothingDecrease;

	public static int _XMotion;
	public static int _YMotion;
	//joystick hash..
	public static int _jXmotion;
	public static int _jYmotion;

	Animator _parentAnimator;
	Animator _childAnimator;
	Animator _thirdChildAnimator;

	float _xT;
	float _yT;

	//joystick hash..
	float _jXT;
	float _jYT;

	CustomTiltSideWays _customTiltSideWays;

	void Start ()
	{
		_customTiltSideWays = GameObject.FindGameObjectWithTag ("Custom Tilt").GetComponent<CustomTiltSideWays> ();
		_XMotion = Animator.StringToHash ("X-Motion");
		_YMotion = Animator.StringToHash ("Y-Motion");

		//joystick hash..
		_jXmotion = Animator.StringToHash ("JX-Motion");
		_jYmotion = Animator.StringToHash ("JY-Motion");

		_parentAnimator = GameObject.FindGameObjectWithTag (_parentContainerTag).GetComponent<Animator> ();
		_childAnimator = GameObject.FindGameObjectWithTag (_childContainerTag).GetComponent<Animator> ();

		_thirdChildAnimator = GameObject.FindGameObjectWithTag (_thirdContainertag).GetComponent<Animator> ();
	}

	void Update ()
	{
		accelerometerProcessing ();
		joyStickProcessing ();
	}

	void accelerometerProcessing ()
	{
		// Sideways tilt is followed only while the raw pitch is above 8 degrees; otherwise x eases
		// back to the central value at the decrease rate, while y keeps tracking the normalized
		// pitch.
		if (_customTiltSideWays._getGeniuneAngle > 8) {
			smoothAndClamp (ref _xT, CrossPlatformInputManager.GetAxis ("Tilt Horizontal"), _minMotionFiledValue, _maxMotionFieldValue, _smoothingIncrease);
			smoothAndClamp (ref _yT, _customTiltSideWays._getLocalNormalizedValue, _minMotionFiledValue, _maxMotionFieldValue, _smoothingIncrease);
		} else {
			smoothAndClamp (ref _xT, _centralValue, _minMotionFiledValue, _maxMotionFieldValue, _smoothingDecrease);
			smoothAndClamp (ref _yT, _customTiltSideWays._getLocalNormalizedValue, _minMotionFiledValue, _maxMotionFieldValue, _smoothingIncrease);
		}

		// The values cross over: the parent gets the y value under the X-Motion hash, and the
		// child gets x under Y-Motion.
		_parentAnimator.SetFloat (_XMotion, _yT);
		_childAnimator.SetFloat (_YMotion, _xT);
	}

	void joyStickProcessing ()
	{
		// Any non-zero joystick axis counts as active; when both axes are zero, both values ease
		// back toward neutral.
		if (CrossPlatformInputManager.GetAxis ("Horizontal") != 0f || CrossPlatformInputManager.GetAxis ("Vertical") != 0f) {
			smoothAndClamp (ref _jXT, CrossPlatformInputManager.GetAxis ("Horizontal"), _minJValue, _maxJValue, _jSmoothingIncrease);
			smoothAndClamp (ref _jYT, CrossPlatformInputManager.GetAxis ("Vertical"), _minJValue, _maxJValue, _jSmoothingIncrease);
		} else {
			smoothAndClamp (ref _jXT, _neutralValue, _minJValue, _maxJValue, _jSmoothingDecrease);
			smoothAndClamp (ref _jYT, _neutralValue, _minJValue, _maxJValue, _jSmoothingDecrease);
		}

		_thirdChildAnimator.SetFloat (_jXmotion, _jXT);
		_thirdChildAnimator.SetFloat (_jYmotion, _jYT);
	}

	void smoothAndClamp (ref float _currentValue, float _targetValue, float _minValue, float _maxValue, float _localSmoothingFactor)
	{
		// Each frame this covers deltaTime times factor of the remaining gap; factor 5 at 0.02 s
		// covers 10%. Lerp clamps t to 1, so a larger product jumps straight to the target.
		_currentValue = Mathf.Lerp (_currentValue, _targetValue, Time.deltaTime * _localSmoothingFactor);
		_currentValue = Mathf.Clamp (_currentValue, _minValue, _maxValue);
	}
}
