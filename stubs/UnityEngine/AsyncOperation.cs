// Stands in for UnityEngine.AsyncOperation: an operation that is already done when it is returned.
namespace UnityEngine
{
	public class AsyncOperation
	{
	}
}
