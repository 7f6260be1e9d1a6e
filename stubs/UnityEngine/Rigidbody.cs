// Stands in for UnityEngine.Rigidbody, RigidbodyConstraints and ForceMode (Physics.Simulate moves the bodies).
namespace UnityEngine
{
	/// <summary>
	/// No Acceleration mode, unlike Unity's ForceMode.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, maxAngularVelocity = 7f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal bool driven;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity += Change(force, mode);
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity, where a force away from the
		/// centre of mass also turns the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			angularVelocity += Change(torque, mode);
			driven = true;
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Force)
				return f * (Physics.step / mass);
			if (mode == ForceMode.Impulse)
				return f / mass;
			return f;
		}
	}
}
