// Stands in for UnityEngine.AndroidJavaObject: answers the calls the game makes (package name, OS version); other calls are printed.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Answer<object>(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Answer<FieldType>(fieldName, null);
		}

		/// <summary>
		/// No Java runs here, unlike Unity: three members get fixed answers, and any other call is
		/// printed and yields null or a new wrapper named after it.
		/// </summary>
		T Answer<T>(string member, object[] args)
		{
			string key = className + "." + member;
			object v = null;
			if (key == "com.unity3d.player.UnityPlayer.currentActivity") v = new AndroidJavaObject(key);
			else if (member == "getPackageName") v = Environment.GetEnvironmentVariable("BUNDLE_ID") is string id && id != "" ? id : "com.example.app";
			else if (key == "android.os.Build$VERSION.RELEASE") v = Environment.OSVersion.Version.ToString();
			else
			{
				Console.Out.WriteLine("AndroidJava " + key + "(" + string.Join(", ", args ?? new object[0]) + ")");
				if (typeof(T) == typeof(AndroidJavaObject)) v = new AndroidJavaObject(key);
			}
			return v is T t ? t : default(T);
		}

		public override string ToString()
		{
			return className;
		}

		public void Dispose()
		{
		}
	}
}
