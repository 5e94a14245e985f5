// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: there is no device, so a call that
// would go to Android is printed, and nothing else is done.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private protected string java;

		public AndroidJavaObject(string className, params object[] args)
		{
			java = "new " + className + "(" + string.Join(", ", args) + ")";
		}

		public T GetStatic<T>(string fieldName) => Result<T>(java + "." + fieldName);

		public T CallStatic<T>(string methodName, params object[] args) => Result<T>(java + "." + methodName + "(" + string.Join(", ", args) + ")");

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("[Android] " + java + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		static T Result<T>(string java)
		{
			var result = new AndroidJavaObject("");
			result.java = java;
			return (T)(object)result;
		}

		public override string ToString() => java;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			java = className;
		}
	}
}
