namespace Consts
{
	// ShopDialog.Setの表示モード
	public enum XellScale
	{
		BUY = 1,
		SOLD = 0,
	}
}
