using UnityEngine;

public class RotateForever : MonoBehaviour
{
	

	// Update is called once per frame
	void Update ()
	{
		// Turns 75 degrees per second clockwise, independent of frame rate.
		this.transform.Rotate (0, 0, -75 * Time.deltaTime);	
	}
}
