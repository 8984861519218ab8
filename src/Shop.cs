/*
 * Describes one shop entry read from a string-keyed dictionary. It holds ids, a type, a ShopItem
 * with enchants and a gem price, and text keys. Names and explanations are localized on every
 * read. The trade helpers multiply the first enchant's value and the gem price by a multiplier.
 * The power-up helpers split the id into a type (id / 5) and a rank (id % 5).
 */
using System.Collections.Generic;

using Consts;

public class Shop {
	private int _id;
	private int _version;
	private int _lv;
	private ShopType _type;
	
	private ShopItem _item;
	
	private EquipmentType _etype;
	
	private string _name;
	private string _dialog;
	private string _explain;
	private string _sprite;

	private string _server;

	private static readonly string[] TEXT_KEYS = {"PUK-POWER", "PUK-BATTERY", "PUK-ALCHEMY"};

	public Shop(int i) {
		this._id = -1;
		this._version = -1;
		this._lv = -1;
		this._type = ShopType.EMPTY;
		
		// The empty entry still gets a ShopItem filled with zero values, so the item accessors
		// have objects to return.
		this._item = new ShopItem(0);
		
		this._etype = EquipmentType.EMPTY;

		this._name = string.Empty;
		this._dialog = string.Empty;
		this._explain = string.Empty;
		this._sprite = string.Empty;
	}
	
	public Shop(Dictionary<string, object> dictionary) {
		this._id = System.Convert.ToInt32(dictionary["id"]);
		this._version = System.Convert.ToInt32(dictionary["version"]);
		this._lv = System.Convert.ToInt32(dictionary["lv"]);
		this._type = (ShopType) System.Convert.ToInt32(dictionary["type"]);
		
		this._item = new ShopItem(dictionary);
		
		this._etype = (EquipmentType) System.Convert.ToInt32(dictionary["equipmenttype"]);
		
		this._name = System.Convert.ToString(dictionary["name"]);
		this._dialog = System.Convert.ToString(dictionary["dialog"]);
		this._explain = System.Convert.ToString(dictionary["explain"]);
		this._sprite = System.Convert.ToString(dictionary["sprite"]);	

		this._server = System.Convert.ToString(dictionary["server"]);
	}

	public int id {
		get { return this._id; }
	}
	
	public int version {
		get { return this._version; }
	}
	
	public int lv {
		get { return this._lv; }
	}
	
	public ShopType type {
		get { return this._type; }
	}

	public ShopItem item {
		get { return this._item; }
	}

	public EquipmentType etype {
		get { return this._etype; }
	}
	
	public string name {
		get { return Utility.LocalizeText(this._name); }
	}

	public string dialog {
		get { return Utility.LocalizeText(this._dialog); }
	}

	public string nameEn {
		// Returns "Empty" when there is no name key; otherwise it localizes the key in US English.
		get { return string.IsNullOrEmpty(this._name) ? "Empty" : Utility.LocalizeText(this._name, Define.EN_US); }
	}
	
	public string explain {
		get { return Utility.LocalizeText(this._explain); }
	}
	
	public string itemid {
		// Pads the id to four digits, so id 12 gives "shop_0012". productid gives "pack_0012" for
		// the same id.
		get { return string.Format("shop_{0:D4}", this._id); }
	}
	
	public string productid {
		get { return string.Format("pack_{0:D4}", this._id); }
	}
	
	public string spriteName {
		get { return this._sprite; }
	}

	public string server {
		get { return this._server; }
	}

	public string nameTrade(int mag) {
		return Utility.StrConv(this.name, 0);
	}
	
	public string explainTrade(int mag) {
		// The explanation text's {0} takes the first enchant's value and {1} takes the gem price,
		// both scaled by mag. For example, value 10, price 5 and mag 3 give 30 and 15.
		string _str = string.Format(this.explain, this.item.enchant1.value * mag, this.item.gemcount1.count * mag);
		return Utility.StrConv(_str, 0);
	}
	
	public int getgem(int mag){
		return this.item.enchant1.value * mag;
	}
	
	public int paygem(int mag){
		return this.item.gemcount1.count * mag;
	}

	public string explainPUK {
		get {
			// Turns the enchant type into an offset from POWER. Offsets 0 to 2 select the matching
			// PUK_BASE entry and text key, and any other offset returns an empty string.
			int i = (int) this.item.enchant1.etype - (int)EnchantType.POWER;
			if (i < 0 || i > 2) {
				return string.Empty;
			}
			int pup = Define.PUK_BASE[i] + this.item.enchant1.value;
			string _str = string.Format(Utility.LocalizeText(TEXT_KEYS[i]), pup);
			return Utility.StrConv(_str, 0);
		}
	}

	public int pukid {
		get { return this.id; }
	}

	public PowerUpType puktype {
		// For example, id 12 gives type 2 and rank 2.
		get { return (PowerUpType) (this.pukid / 5); }
	}
	
	public int puktype2Int {
		get { return (int) this.puktype; }
	}
	
	public int pukrank {
		get { return this.pukid % 5; }
	}

	public string ToString() {
		return string.Format("ID:{0} | Ver:{1} | LV:{2} | Type:{3} | Name:{4} | Gem:{5}-{6} | ", 
			this.id, this.version, this.lv, this.type.ToString(), this.name, this.item.gemcount1.rtype.ToString(), this.item.gemcount1.count);
	}
}
