using UnityEngine;

// Icon in the stage-info grid; a click selects it once for the popup to show its help.
public class StageInfo : MonoBehaviour
{
	public Consts.InfoType infotype { get; private set; }

	// The order of PopupManager's challenge flags.
	private static readonly string[] GEMS = { "ruby", "emerald", "sapphire", "orichalcum" };

	private bool selected;

	// Reading it takes the selection, so one click is handled once.
	public bool isSelected {
		get { bool b = selected; selected = false; return b; }
	}

	public static GameObject Instantiate(GameObject parent, Consts.InfoType type, bool[] challenges)
	{
		GameObject o = new GameObject("StageInfo");
		o.transform.SetParent(parent.transform, false);
		StageInfo info = o.AddComponent<StageInfo>();
		info.infotype = type;
		// The gem icon names the gems the stage uses.
		string name = "info_" + type.ToString().ToLower();
		if (type == Consts.InfoType.GEM) {
			for (int i = 0; i < challenges.Length && i < GEMS.Length; i++) {
				if (challenges[i]) {
					name += "_" + GEMS[i];
				}
			}
		}
		o.AddComponent<UISprite>().spriteName = name;
		return o;
	}

	public void OnClick()
	{
		selected = true;
	}
}
