/*
 * Spins its object about its local y axis at speed degrees per second, frame-rate independent,
 * keeping the x and z angles.
 */
using UnityEngine;

public class RotateForever : MonoBehaviour {

	public float speed = 90f;

	void Update () {
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(angles.x, angles.y + speed * Time.deltaTime, angles.z);
	}
}
