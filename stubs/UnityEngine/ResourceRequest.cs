// Stands in for UnityEngine.ResourceRequest: an asynchronous Resources load, done at once.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset)
		{
			this.asset = asset;
		}

		public Object asset { get; }
	}
}
