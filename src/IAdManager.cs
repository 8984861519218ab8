using UnityEngine;

/// <summary>
/// IAD広告管理クラス
/// </summary>
public class IAdManager : MonoBehaviour
{
	/// <summary>
	/// Show and Hide only record the wanted visibility.
	/// </summary>
	private bool loaded;
	private bool visible;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// 広告を表示する
	/// </summary>
	public void Show()
	{
		// No ad call is made from this class.
		visible = true;
	}

	/// <summary>
	/// 広告を非表示にする
	/// </summary>
	public void Hide()
	{
		visible = false;
	}
}
