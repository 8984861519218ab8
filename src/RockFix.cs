/*
 * Holds one rock placement read from a string-keyed dictionary: level, x and y position, hardness,
 * treasure and repeat flags, and count. The category and type are text values matched against the
 * enum names from 0 up to MAX, and a value that matches none stays EMPTY. The int constructor
 * gives an empty entry with -1 for level and position.
 */
using System.Collections.Generic;

using Consts;

public class RockFix {
	private int _lv;
	private int _x;
	private int _y;
		
	private int _hardlv;
	
	private bool _istreasure;
	private bool _isrepeat;
	
	private int _count;
	private RockCategory _category;
	private RockType _type;
	
	public RockFix(int i) {
		this._lv = -1;
		this._x = -1;
		this._y = -1;
		
		this._hardlv = 0;
		
		this._istreasure = false;
		
		this._category = RockCategory.EMPTY;
		this._type = RockType.EMPTY;
	}
	
	public RockFix(Dictionary<string, object> dictionary) {
		this._lv = System.Convert.ToInt32(dictionary["lv"]);
		this._x = System.Convert.ToInt32(dictionary["x"]);
		this._y = System.Convert.ToInt32(dictionary["y"]);
		
		this._hardlv = System.Convert.ToInt32(dictionary["hard"]);
		
		// Only a stored value of exactly 1 counts as true. Both 0 and 2 read as false.
		this._istreasure = System.Convert.ToInt32(dictionary["treasure"]) == 1;
		this._isrepeat = System.Convert.ToInt32(dictionary["repeat"]) == 1;
		
		this._count = System.Convert.ToInt32(dictionary["count"]);
		
		this._category = RockCategory.EMPTY;
		
		string cat = System.Convert.ToString(dictionary["category"]);
		if (cat != null) {
			// Each index below MAX is cast to the enum and its name compared with the stored text,
			// so enum names must match the data exactly, including case.
			for (int i = 0; i < (int)RockCategory.MAX; i++) {
				RockCategory rockCategory = (RockCategory) i;
				if (cat.Equals(rockCategory.ToString())) {
					this._category = rockCategory;
				}
			}
		}
		
		this._type = RockType.EMPTY;
		
		string type = System.Convert.ToString(dictionary["type"]);
		if (type != null) {
			for (int i = 0; i < (int)RockType.MAX; i++) {
				RockType rockType = (RockType) i;
				if (type.Equals(rockType.ToString())) {
					this._type = rockType;
				}
			}
		}
	}

	public int lv {
		get { return this._lv; }
	}

	public int x {
		get { return this._x; }
	}

	public int y {
		get { return this._y; }
	}

	public int hardlv {
		get { return this._hardlv; }
	}

	/// <summary>
	/// Hard means a hardness level above 1. For example, hardlv 2 is hard while 0 and 1 are not.
	/// </summary>
	public bool isHARD {
		get { return this._hardlv > 1; }
	}

	public bool isTREASURE {
		get { return this._istreasure; }
	}

	public bool isREPEAT {
		get { return this._isrepeat; }
	}

	public int count {
		get { return this._count; }
	}
	
	public RockCategory category {
		get { return this._category; }
	}

	public RockType type {
		get {
			// A RANDOM rock resolves to a gem type on every read, so two reads of this property
			// can differ. Results 0, 1 and 2 map to RUBY, EMERALD and SAPPHIRE, and any other
			// result maps to RUBY.
			if (this._type == RockType.RANDOM) {
				switch (Utility.Random0ToN (2)) {
				case 0:
					return RockType.RUBY;
				case 1:
					return RockType.EMERALD;
				case 2:
					return RockType.SAPPHIRE;
				default:
					return RockType.RUBY;
				}
			} else {
				return this._type;
			}
		}
	}
}
