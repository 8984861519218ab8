/*
 * Salt slots; 長さ equals the count of slots before it, four.
 */
namespace Consts
{
	// Storage.GameData.saltsの添字
	public enum SALT
	{
		HASEQUIPMENT = 0,
		USEEQUIPMENT,
		SCORE1,
		SCORE2,
		長さ,
	}
}
