using System;
using UnityEngine;
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float targetHeight;
	public float turnFromInput;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public bool enableLook = true;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
	
	void LateUpdate ()
	{
		// Early out if we don't have a target
		if (!target)
			return;
		
		float wantedRotationAngle;
		// Below 0.01 m/s the heading is undefined, so the current yaw is kept.
		if(target.rigidbody.velocity.magnitude < 0.01) {
			wantedRotationAngle = transform.eulerAngles.y;
		}
		else{
			// Adding forward to velocity biases the heading toward the bike's facing and avoids a
			// zero vector.
			wantedRotationAngle = Quaternion.LookRotation(target.rigidbody.velocity + target.transform.forward).eulerAngles.y;
		}
		// Steering input swings the camera by up to turnFromInput degrees.
		wantedRotationAngle += Input.GetAxis("Horizontal") * turnFromInput;
		
		var wantedHeight = target.position.y + height;
		
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
	
		// Damping scales with frame time; at 60 fps and 3 the camera closes 5% of the angle per
		// frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		Vector3 lookTarget = target.position;
		lookTarget.y += targetHeight;
		// Distance is taken back from the look point, then the height is overwritten with the
		// damped value.
		transform.position = lookTarget;
	
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
	
		// Always look at the target
		if(enableLook)
			transform.LookAt (lookTarget);
	}
}
