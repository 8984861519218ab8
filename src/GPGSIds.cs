/*
 * Holds string constants for achievement and leaderboard identifiers: one unlock achievement for
 * each numbered character, plus a single endless mode score leaderboard. Callers pick an
 * identifier by its constant name, because nothing here maps a character number to its string.
 */
using Com.Google.Android.Gms.Common.Api;

/// <summary>
/// Static class of const fields; C# copies const values into the code that reads them, so a changed
/// value takes effect only where that code is recompiled.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Entries are not in numeric order, so find a character by name, not by position; every number
    /// from 0001 to 0029 appears exactly once.
    /// </summary>
    public const string achievement_character0012_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0012_ID";
    public const string achievement_character0017_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0017_ID";
    public const string achievement_character0004_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0004_ID";
    public const string achievement_character0009_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0009_ID";
    public const string achievement_character0020_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0020_ID";
    public const string achievement_character0024_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0024_ID";
    public const string achievement_character0029_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0029_ID";
    public const string achievement_character0016_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0016_ID";
    public const string achievement_character0003_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0003_ID";
    public const string achievement_character0008_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0008_ID";
    /// <summary>
    /// The only leaderboard identifier, placed among the achievements; it belongs to the endless
    /// mode score, not to a character.
    /// </summary>
    public const string leaderboard_endless_mode_score = "YOUR_LEADERBOARD_ENDLESS_MODE_SCORE_ID";
    public const string achievement_character0011_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0011_ID";
    public const string achievement_character0023_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0023_ID";
    public const string achievement_character0028_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0028_ID";
    public const string achievement_character0015_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0015_ID";
    public const string achievement_character0002_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0002_ID";
    public const string achievement_character0007_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0007_ID";
    public const string achievement_character0010_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0010_ID";
    public const string achievement_character0027_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0027_ID";
    public const string achievement_character0014_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0014_ID";
    public const string achievement_character0001_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0001_ID";
    public const string achievement_character0019_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0019_ID";
    public const string achievement_character0006_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0006_ID";
    public const string achievement_character0022_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0022_ID";
    public const string achievement_character0026_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0026_ID";
    public const string achievement_character0013_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0013_ID";
    public const string achievement_character0018_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0018_ID";
    public const string achievement_character0005_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0005_ID";
    public const string achievement_character0021_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0021_ID";
    public const string achievement_character0025_unlocked = "YOUR_ACHIEVEMENT_CHARACTER0025_ID";
}
