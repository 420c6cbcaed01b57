/*
 * Turns the device's forward and backward tilt into an angle each frame and clamps it to a
 * configured range. It then remaps that angle into a target angle range and into -1..1, and other
 * scripts read these values through the getters.
 */
using UnityEngine;

public class CustomTiltSideWays : MonoBehaviour
{
	[SerializeField]
	private float _minAngleValue;
	[SerializeField]
	private float _maxAngleValue;

	[SerializeField]
	private float _targetMinAngle;
	[SerializeField]
	private float _targetMaxAngle;

	float _localCalculatedAngle;
	float _localNormalizedValue;
	float _localPresentation;

	const float _minima = -1f;
	const float _maxima = 1f;

	float _geniunieAngle;
	float _clampedAngle;

	void Update ()
	{
		localValuesMapper ();
	}

	void localValuesMapper ()
	{
		// Atan2 of the negated y and z acceleration gives the pitch in degrees; a device lying
		// flat face-up reads about 0, and one held upright reads about 90.
		_geniunieAngle = Mathf.Atan2 (-Input.acceleration.y, -Input.acceleration.z) * Mathf.Rad2Deg;
		_clampedAngle = localClamper (_geniunieAngle, _minAngleValue, _maxAngleValue);

		// With min 0 and max 40, a clamped 10 gives 0.25, which becomes -0.5 on the -1..1 scale.
		_localPresentation = Functions.normalizaValue (_clampedAngle, _minAngleValue, _maxAngleValue);
		_localCalculatedAngle = Functions.dNormalizeValue (_localPresentation, _targetMinAngle, _targetMaxAngle);
		_localNormalizedValue = Functions.dNormalizeValue (_localPresentation, _minima, _maxima);
	}

	float localClamper (float _currentValue, float _minValue, float _maxValue)
	{
		return Mathf.Clamp (_currentValue, _minValue, _maxValue);
	}

	public float _getTiltedAngle{
		get{
			return _localCalculatedAngle;
		}

	}

	public float _getLocalNormalizedValue{
		get{
			return _localNormalizedValue;
		}

	}

	public float _getGeniuneAngle{
		get{
			return _geniunieAngle;
		}
	}

	public float _getClampedAngle{
		get{
			return _clampedAngle;
		}
	}
}
