// Stands in for UnityEngine.MonoBehaviour: Invoke, InvokeRepeating, CancelInvoke and coroutines (run by Engine).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddJob(this, methodName, null, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddJob(this, methodName, null, time, repeatRate); }
		public void CancelInvoke() { Engine.StopJobs(this, null, true); }
		public void CancelInvoke(string methodName) { Engine.StopJobs(this, methodName, true); }
		public bool IsInvoking(string methodName) { return Engine.HasJob(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.AddJob(this, null, routine, 0, -1); }
		public void StopAllCoroutines() { Engine.StopJobs(this, null, false); }
		public static void print(object message) { Debug.Log(message); }
	}
}
