// Stands in for UnityEngine.HingeJoint and JointLimits: state only, no joint is simulated.
namespace UnityEngine
{
	public struct JointLimits
	{
		public float min, max;
	}

	public class HingeJoint : Component
	{
		public JointLimits limits;
	}
}
