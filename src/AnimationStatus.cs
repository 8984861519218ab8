// キャラクターのモーション設定（Define.CHARA_ANIMATIONSの要素）
public class AnimationStatus
{
	public string motionName;		// スプライト名の接尾（"00"で1コマ目）
	public string[] motionNames;	// コマごとの接尾（指定時はこちらを使う）
	public int count;
	public bool once;

	public AnimationStatus(string motionName, int count, bool once)
	{
		this.motionName = motionName;
		this.count = count;
		this.once = once;
	}

	/// <summary>
	/// True only when motionNames is set and has an entry; the constructor leaves motionNames null,
	/// so it must be assigned separately.
	/// </summary>
	public bool UseSubPrefixes()
	{
		return motionNames != null && motionNames.Length > 0;
	}
}
