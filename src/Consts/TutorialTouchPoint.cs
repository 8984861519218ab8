/*
 * Declares only NONE, zero, which is also the enum's default value.
 */
namespace Consts
{
	// Tutorial.touch()の値：行が無い・指定が無いときは0
	public enum TutorialTouchPoint
	{
		NONE = 0,
	}
}
