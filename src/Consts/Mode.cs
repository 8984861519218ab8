/*
 * Tutorial mode values, with WORK zero and ENDLESS one.
 */
namespace Consts
{
	// チュートリアル（CheckShowEndless）のモード
	public enum Mode
	{
		WORK = 0,
		ENDLESS,
	}
}
