namespace Consts
{
	// ShopDialog.Setの表示モード
	public enum XellScale
	{
		BUY = 0,
		SOLD,
	}
}
