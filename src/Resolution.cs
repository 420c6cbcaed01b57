/*
 * Keeps the screen from dimming, then loads the scene at build index 1.
 */
using UnityEngine;

public class Resolution : MonoBehaviour
{
	void Awake ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.LoadLevel (1);
	}
}
