// Stand-in for the Unity engine's Java bridge: there is no Java VM here, so each call is printed and answered with a default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// How this object was got, as its calls print it.
		internal string description;

		internal AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			description = "new " + className + "(" + Describe(args) + ")";
			Print(description);
		}

		public void Call(string methodName, params object[] args)
		{
			Print(description + "." + methodName + "(" + Describe(args) + ")");
		}

		public void Dispose()
		{
		}

		internal static void Print(string call)
		{
			Console.WriteLine("[java] " + call);
		}

		// Answers a Java object described by the call, or the type's default value: false, 0.
		internal static T Answer<T>(string call)
		{
			Print(call);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { description = call };
			return default(T);
		}

		internal static string Describe(object[] args)
		{
			List<string> parts = new List<string>();
			foreach (object a in args)
			{
				parts.Add(a is AndroidJavaObject o ? o.description : a is string s ? "\"" + s + "\"" : Convert.ToString(a));
			}
			return string.Join(", ", parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			description = className;
		}

		public T GetStatic<T>(string fieldName) { return Answer<T>(description + "." + fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(description + "." + methodName + "(" + Describe(args) + ")"); }
	}
}
