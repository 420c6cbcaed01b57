/*
 * Spins its object around local Z at speed degrees per second.
 */
using UnityEngine;

public class rarerotor : MonoBehaviour {

    public float speed=10;
	
	void Update ()
    {
        transform.Rotate(Vector3.forward, speed* Time.deltaTime);
    }
}
