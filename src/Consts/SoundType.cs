/*
 * Plain int constants, so they pass straight to int parameters.
 */
namespace Consts
{
	// Storage.LoadSound(int)の種別
	public static class SoundType
	{
		public const int BGM = 0;
		public const int SE = 1;
	}
}
