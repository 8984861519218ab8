// Stands in for UnityEngine.Debug: each log call prints one line to stdout.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		// One line: line breaks in the message are written as \n.
		static void Line(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", "\\n"));
		}

		public static void Log(object message)
		{
			Line("", message);
		}

		public static void LogWarning(object message)
		{
			Line("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Line("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Line("Exception: ", exception.GetType().Name + ": " + exception.Message + " at " + Where(exception));
		}

		static string Where(Exception e)
		{
			string s = e.StackTrace ?? "";
			int i = s.IndexOf(" at ");
			return i < 0 ? "?" : s.Substring(i + 4).Split('\n')[0].Trim();
		}

		// A failed assertion is reported and the code goes on, as in Unity.
		public static void Assert(bool condition)
		{
			if (!condition)
			{
				var f = new System.Diagnostics.StackFrame(1, true);
				Console.Out.WriteLine("Assertion failed at " + (f.GetFileName() == null ? f.GetMethod()?.Name : System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber()));
			}
		}
	}
}
