/*
 * Keeps the screen awake and loads the Main Menu scene on request.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void OnLoadMainMenu()
    {
        Application.LoadLevel("Main Menu");
    }
}
