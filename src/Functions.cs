/*
 * Linear remapping helpers: normalizaValue maps a value in a range to 0..1, and dNormalizeValue
 * maps 0..1 back into a range. Equal min and max divide by zero and give infinity or NaN.
 */
using UnityEngine;

public class Functions : MonoBehaviour
{
	public static float normalizaValue (float _currentValue, float _localMinValue, float _localMaxValue)
	{
		float _normalizedValue = (_currentValue - _localMinValue) / (_localMaxValue - _localMinValue);
		return _normalizedValue;
	}

	public static float dNormalizeValue (float _currentValue, float _localMinValue, float _localMaxValue)
	{
		float _dNormalizedValue = _currentValue * (_localMaxValue - _localMinValue) + _localMinValue;
		return _dNormalizedValue;
	}
}
