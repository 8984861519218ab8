// Stands in for UnityEngine.AndroidJavaClass: a Java class reached through its statics.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
