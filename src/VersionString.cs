// ビルド情報
public static class VersionString
{
	/// <summary>
	/// The dotted text version; the two int constants below are kept apart from it.
	/// </summary>
	public const string VERSION = "1.0.0";
	public const int VERSION_CODE = 1;
	public const int VERSION_NAME = 100;
}
