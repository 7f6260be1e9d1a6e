/*
 * Switches a rider and vehicle from animated to physics-driven: colliders become solid, their
 * rigidbodies stop being kinematic, and vehicle bodies get an upward impulse of 200.
 */
using UnityEngine;

public class RagdollReference : MonoBehaviour {

	public Collider[] colliders;
	public Rigidbody[] vehicleRigidbodies;
	// Use this for initialization
	void Start () {
	
	}
	
	public void ActivateRagdoll()
	{
		foreach (Collider col in colliders)
		{
			col.enabled = true;
			col.isTrigger = false;
		}
	}
	
	public void ActivateRigidbody()
	{
		foreach (Collider col in colliders)
		{
			col.rigidbody.isKinematic = false;
		}
	}

	public void ActivateVehicleRigidbody()
	{
		foreach (Rigidbody rb in vehicleRigidbodies)
		{
			rb.isKinematic = false;
			rb.rigidbody.velocity=Vector3.zero;
			rb.AddForce(0,200,0,ForceMode.Impulse);
		}
	}
}
