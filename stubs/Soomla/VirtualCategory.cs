// Stands in for Soomla Store's VirtualCategory (the game declares none).
namespace Soomla.Store
{
	public class VirtualCategory
	{
	}
}
