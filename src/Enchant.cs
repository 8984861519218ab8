// One enchantment of a shop item: what it raises and by how much.
public struct Enchant
{
	public readonly Consts.EnchantType etype;
	public readonly int value;

	public Enchant(int dummy)
	{
		etype = Consts.EnchantType.EMPTY;
		value = 0;
	}

	public Enchant(int etype, int value, int extra)
	{
		this.etype = (Consts.EnchantType)etype;
		this.value = value;
	}
}
