using UnityEngine;

// One map page of the stage scroll view, with the star count its gate asks for.
public class StageCell : MonoBehaviour
{
	private const float PAGE_WIDTH = 320f;

	public bool Initialized { get; private set; }

	private UILabel gate;
	private bool open;

	public static GameObject Instantiate(GameObject parent, int hash, Consts.StageBGType type, int index, int max, int star, int need, bool reached)
	{
		GameObject o = new GameObject("StageCell");
		o.transform.SetParent(parent.transform, false);
		o.transform.localPosition = new Vector3(index * PAGE_WIDTH, 0f, 0f);
		StageCell cell = o.AddComponent<StageCell>();
		o.AddComponent<UISprite>().spriteName = "stage_" + type.ToString().ToLower() + "_" + (index + 1);
		cell.gate = o.AddComponent<UILabel>();
		// hash holds one bit a map for the gates already opened.
		cell.open = (hash >> index & 1) != 0;
		cell.SetGateNum(star, need, reached);
		cell.Initialized = true;
		return o;
	}

	// The gate count shows on a reached map whose gate is still shut.
	public void SetGateNum(int now, int need, bool reached)
	{
		gate.text = !open && reached && need > 0 ? now + "/" + need : string.Empty;
	}
}
