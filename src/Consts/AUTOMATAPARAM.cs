/*
 * Indexes four automaton upgrade parameters; 長さ equals their count, four.
 */
namespace Consts
{
	// オートマタの強化パラメータ（UpgradeType順）
	public enum AUTOMATAPARAM
	{
		ECOLOGICAL = 0,
		CAPACITY,
		GENERATION,
		ALCHEMY,
		長さ,
	}
}
