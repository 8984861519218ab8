/*
 * Four shop dialog display modes with explicit values zero through three.
 */
namespace Consts
{
	// ShopDialog.Setの表示モード
	public enum XellScale
	{
		SOLD = 0,
		BUY = 1,
		EQUIPMENT = 2,
		SELECT = 3,
	}
}
