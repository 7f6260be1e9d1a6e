// Stands in for UnityEngine.MonoBehaviour: Invoke, InvokeRepeating, CancelInvoke and coroutines (run by Engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddJob(this, methodName, null, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddJob(this, methodName, null, time, repeatRate); }
		public void CancelInvoke() { Engine.StopInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.StopInvokes(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.AddJob(this, null, routine, 0, -1); }
	}
}
