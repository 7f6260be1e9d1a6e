// Stands in for Unity's Android Java bridge: no Java runs here, so a call is printed and answers the default of its type.
using System;

namespace UnityEngine
{
	public sealed class AndroidJavaClass
	{
		string cls;

		public AndroidJavaClass(string className) { cls = className; }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Console.WriteLine("AndroidJava: " + cls + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(T);
		}
	}
}
