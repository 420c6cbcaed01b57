/*
 * Turns and moves the object it is on from tilt and joystick input each frame, easing movement
 * speed and the pitch of its AudioSource between set bounds. Update rotates first and then moves,
 * so movement uses the just-updated facing. Yaw builds up from the "Tilt Horizontal" axis only
 * while the CustomTiltSideWays angle is above 8, and pitch is read straight from its tilted angle.
 * Start needs an object tagged "Custom Tilt" and an AudioSource on this object.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Controller : MonoBehaviour
{
	#region Global Variabe Creation

	/// <summary>
	/// Bounds for _localXRotation, which cameraPositioning places in the Euler Y (yaw) slot.
	/// </summary>
	[SerializeField] private float _minCameraYRoation; // helps to clamp the camera rotation
	[SerializeField] private float _maxCameraYRoation;
	[SerializeField] private float _mainCameraRotationSmoothing;
	[SerializeField] private float _xInputSpeed;
	[SerializeField] private float _yInputSpeed;

	[SerializeField] private float _minMovementSpeed; // helps for transition motion
	[SerializeField] private float _maxMovementSpeed;
	[SerializeField] private float _movementSmoothingIncrease;
	[SerializeField] private float _movementSmoothingDecrease;
	[SerializeField] private float _audioMinPitch;
	[SerializeField] private float _audioMaxPitch;
	[SerializeField] private float _pitchSmoothing;

	private float _localXRotation;
	private float _localYRotation;
	private Quaternion _localRotation;
	private Vector3 _localDirection;
	private float _movementSpeed;
	private AudioSource _localAudioSource;
	private CustomTiltSideWays _customTilt;

	#endregion

	void Start()
	{
		// Seeded from the current orientation so the first frame does not snap to zero.
		_localXRotation = transform.eulerAngles.x;
		_localYRotation = transform.eulerAngles.y;
		_customTilt = GameObject.FindGameObjectWithTag("Custom Tilt").GetComponent<CustomTiltSideWays>();
		_localAudioSource = GetComponent<AudioSource>();

	}

	// Update is called once per frame

	void Update()
	{
		cameraPositioning();
		joyStickInputProcessing();
	}

	private void cameraPositioning()
	{
		// if device angle is less than 8 degrees smoothing will not be applied
		// below 8 degreees is elimnation zone that means location is about to be perpendicular
		if (_customTilt._getGeniuneAngle > 8)
		{
			_localXRotation += CrossPlatformInputManager.GetAxis("Tilt Horizontal") * _xInputSpeed;
		}

		// helps clamping x-rotational readings
		_localXRotation = generalClampAngles(_localXRotation, _minCameraYRoation, _maxCameraYRoation);
		// Pitch is the tilted angle negated and rounded to whole degrees, e.g. 12.6 gives -13.
		_localYRotation = Mathf.Round(-_customTilt._getTiltedAngle * 1f);
		_localRotation = Quaternion.Euler(_localYRotation, _localXRotation, 0);

		// add smoothing to x-rotation
		transform.localRotation = Quaternion.Slerp(transform.rotation, _localRotation, Time.deltaTime * _mainCameraRotationSmoothing);
	}

	private void joyStickInputProcessing()
	{
		// JoyStick detection whether it is pressed
		if ((CrossPlatformInputManager.GetAxis("Horizontal") != 0) || (CrossPlatformInputManager.GetAxis("Vertical") != 0))
		{
			_localDirection = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical"));
			// Input becomes relative to facing; since the rotation includes pitch, pushing forward
			// while pitched also moves vertically.
			_localDirection = transform.TransformDirection(_localDirection);

			// for smoothing
			_movementSpeed = Mathf.Lerp(_movementSpeed, _maxMovementSpeed, Time.deltaTime * _movementSmoothingIncrease);
			// The clamp lifts speed to the minimum at once, because _movementSpeed starts at 0 and
			// Lerp alone would approach slowly.
			_movementSpeed = Mathf.Clamp(_movementSpeed, _minMovementSpeed, _maxMovementSpeed);

			_localAudioSource.pitch = clampAndSmooth(_localAudioSource.pitch, _audioMaxPitch, _audioMinPitch, _audioMaxPitch, _pitchSmoothing);
		}

		else
		{

			// _localDirection is not reset here, so after release the object keeps moving along
			// its last direction while speed eases to the minimum.
			_movementSpeed = Mathf.Lerp(_movementSpeed, _minMovementSpeed, Time.deltaTime * _movementSmoothingDecrease);
			_movementSpeed = Mathf.Clamp(_movementSpeed, _minMovementSpeed, _maxMovementSpeed);

			_localAudioSource.pitch = clampAndSmooth(_localAudioSource.pitch, _audioMinPitch, _audioMinPitch, _audioMaxPitch, _pitchSmoothing);
		}

		transform.position += _localDirection * Time.deltaTime * _movementSpeed;
	}

	/// <summary>
	/// Wraps by one turn only when beyond ±360, then clamps, e.g. 370 becomes 10 and is then
	/// clamped to the bounds.
	/// </summary>
	private float generalClampAngles(float _currentAngle, float _minAngle, float _maxAngle)
	{
		if (_currentAngle < -360)
		{
			_currentAngle = _currentAngle + 360;
		}

		if (_currentAngle > 360)
		{
			_currentAngle = _currentAngle - 360;
		}

		return Mathf.Clamp(_currentAngle, _minAngle, _maxAngle);
	}

	/// <summary>
	/// Lerps toward the target and clamps the result, so an out-of-range start value is pulled
	/// inside the bounds at once.
	/// </summary>
	private float clampAndSmooth(float _currentValue, float _targetValue, float _minValue, float _maxValue, float _localSmoothingFactor)
	{
		_currentValue = Mathf.Lerp(_currentValue, _targetValue, Time.deltaTime * _localSmoothingFactor);
		return Mathf.Clamp(_currentValue, _minValue, _maxValue);
	}

}
