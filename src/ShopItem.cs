/*
 * Groups a shop entry's four enchant slots and its single gem-price slot. The dictionary
 * constructor reads each slot from keys numbered from 1, such as enchant1 to enchant4, value1,
 * extra1, gem1 and price1. The int constructor fills every slot with zero-value objects.
 */
using System.Collections.Generic;

using Consts;

public class ShopItem {
	private Enchant[] enchant;
	private GemCount[] gemcount;
	
	public ShopItem(int x) {
		int slots = 4;
		this.enchant = new Enchant[slots];
		for (int i = 0; i < slots; i++) {
			this.enchant[i] = new Enchant(0);
		}
		
		slots = 1;
		this.gemcount = new GemCount[slots];
		for (int i = 0; i < slots; i++) {
			this.gemcount[i] = new GemCount(0);
		}
	}
	
	public ShopItem(Dictionary<string, object> dictionary) {
		int slots = 4;
		this.enchant = new Enchant[slots];
		for (int i = 0; i < slots; i++) {
			// key(0, i), key(1, i) and key(2, i) read the enchant type, value and extra of slot i
			// + 1. Every key must be present in the dictionary.
			int etype = System.Convert.ToInt32(dictionary[this.key(0, i)]);
			int value = System.Convert.ToInt32(dictionary[this.key(1, i)]);
			int extra = System.Convert.ToInt32(dictionary[this.key(2, i)]);
			this.enchant[i] = new Enchant(etype, value, extra);
		}
		
		slots = 1;
		this.gemcount = new GemCount[slots];
		for (int i = 0; i < slots; i++) {
			int gtype = System.Convert.ToInt32(dictionary[this.key(3, i)]);
			int count = System.Convert.ToInt32(dictionary[this.key(4, i)]);
			this.gemcount[i] = new GemCount(gtype, count);
		}
	}

	public Enchant enchant1 {
		get { return this.enchant[0]; }
	}
	
	public Enchant enchant2 {
		get { return this.enchant[1]; }
	}
	
	public Enchant enchant3 {
		get { return this.enchant[2]; }
	}
	
	public Enchant enchant4 {
		get { return this.enchant[3]; }
	}
	
	public GemCount gemcount1 {
		get { return this.gemcount[0]; }
	}
	
	private static readonly string[] PREFIX_NAME = {"enchant{0}", "value{0}", "extra{0}", "gem{0}", "price{0}"};

	/// <summary>
	/// Picks the key prefix by n and numbers it from 1, so key(4, 0) gives "price1".
	/// </summary>
	private string key(int n, int i) {
		return string.Format(PREFIX_NAME[n], i + 1);
	}
}
