/*
 * Holds one tutorial step read from a dictionary: its id, stage, page and touch value. The int
 * constructor sets id, stage and page to -1 and touch to 0 as an empty placeholder.
 */
using System.Collections.Generic;

public class TutorialData {
	private int _id;
	private int _stage;
	private int _page;
	private int _touch;
	
	public TutorialData(int x) {
		this._id = -1;
		this._stage = -1;
		this._page = -1;
		this._touch = 0;
	}
	
	public TutorialData(Dictionary<string, object> dictionary) {
		this._id = System.Convert.ToInt32(dictionary["id"]);
		this._stage = System.Convert.ToInt32(dictionary["stage"]);
		this._page = System.Convert.ToInt32(dictionary["page"]);
		this._touch = System.Convert.ToInt32(dictionary["touch"]);
	}

	/// <summary>
	/// Text used for logging. For example, stage 2 and page 3 give "TutorialData[S2, P3]".
	/// </summary>
	public string param() {
		return string.Format("TutorialData[S{0}, P{1}]", this._stage, this._page);
	}

	public int id {
		get { return this._id; }
	}

	public int stage {
		get { return this._stage; }
	}

	public int page {
		get { return this._page; }
	}
	
	public int touch {
		get { return this._touch; }
	}
}
