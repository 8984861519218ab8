/*
 * Static helpers for a Unity game: localized text lookup, color conversion, random numbers,
 * gem-type index arithmetic, clamped subtraction and bit tests, file writing, and social sharing.
 * The largest part drives rows of Num digit objects. UpdateNumsDigit decides what value, sprite
 * type and color each slot shows. UpdateNumsPosition hides slots that report empty and lays out
 * the rest from right to left, then shifts the parent view. Sharing goes through one fixed
 * screenshot path: SetShareCharacter writes a PNG there, and the image-posting Share overloads
 * attach that same file.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;

public class Utility : MonoBehaviour
{
    /// <summary>
    /// Eleven pairs, with the full-width digit or comma in column 0 and its ASCII equivalent in
    /// column 1; StrConv reads either column.
    /// </summary>
    private static char[,] chardata = new char[,]  { { '０', '0' }, { '１', '1' }, { '２', '2' }, { '３', '3' }, { '４', '4' }, { '５', '5' }, { '６', '6' }, { '７', '7' }, { '８', '8' }, { '９', '9' }, { '，', ',' }};
    /// <summary>
    /// Returns an empty string for a null or empty key without consulting Localization; otherwise
    /// every "[N]" marker in the looked-up text becomes a real newline.
    /// </summary>
    public static string LocalizeText( string key )
    {
        if( key == null ) return string.Empty;
        if( key.Equals( string.Empty ) ) return string.Empty;
        string result = Localization.Get( key );

        result = result.Replace( "[N]", "\n" );

        return result;
    }

    /// <summary>
    /// Looks up one specific language rather than the current one: the language's position in
    /// knownLanguages is used as the column index into the dictionary row for the key.
    /// </summary>
    public static string LocalizeText( string key, string language)
    {
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(language))
        {
            return string.Empty;
        }

        List<string> languages =
            new List<string> (Localization.knownLanguages);

        int index = languages.FindIndex( delegate(string lang) {
            return lang == language;
        });

        // An unknown language yields an empty string; an unknown key also falls through to the
        // empty result.
        if (index == -1)
        {
            return string.Empty;
        }

        string[] texts = null;
        string result = string.Empty;

        if (Localization.dictionary.TryGetValue(key, out texts))
        {
            result = texts[index];
            result = result.Replace( "[N]", "\n" );
        }

        return result;
    }

    /// <summary>
    /// Converts 0–255 channel values to Unity's 0–1 range, while alpha is passed through as already
    /// 0–1; e.g. (255, 128, 0, 1) gives about (1, 0.502, 0, 1).
    /// </summary>
    public static Color RGBColor( float r, float g, float b, float a )
    {
        return new Color( r/255.0f, g/255.0f, b/255.0f, a );
    }

    public static Color RGBColor( float r, float g, float b )
    {
        return RGBColor( r, g, b, 1.0f );
    }

    /// <summary>
    /// True as soon as any Num is active and enabled; an empty array gives false.
    /// </summary>
    public static bool IsActiveNums( Num[] nums )
    {
        bool result = false;
        foreach( Num n in nums )
        {
            if( n.isActiveAndEnabled )
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Fills nums from the last element (ones place) toward the first, taking each digit as (num /
    /// divisor) % 10 with divisor growing by 10 per slot. Slots beyond the value's digit count get
    /// -1. When zeroType is not -1, digitmax slots are filled, so leading positions yield 0, and
    /// numDigit marks where those padding zeros begin.
    /// </summary>
    public static void UpdateNumsDigit( ref Num[] nums,
                                        Consts.NumType type,
                                        long num,
                                        int digitmax,
                                        int zeroType,
                                        Consts.NumColor colortype )
    {
        int digit = num.ToString().Length;
        int numDigit = -99;

        // Example: num 42, digitmax 5, zeroType 1 gives digit 5 and numDigit 2, so slots show 0 0
        // 0 4 2 with the three leading zeros colored GRAY.
        if( zeroType != -1 )
        {
            numDigit = num.ToString().Length;
            digit = digitmax;
        }

        // Any negative value shows no digits; -1 and -111111 are then drawn as hyphens in the
        // branches below.
        if( num < 0 )
        {
            digit = 0;
        }
        
        bool isFirstBer = false;

        long divisor = 1;
        int digitcnt = 1;
        int hcnt = 0;
        Consts.NumColor  numColType = Consts.NumColor.WHITE;
        for( int i = nums.Length-1; i >= 0; i-- )
        {
            int each = (int)((num/divisor) % 10);
            
            if( digit < digitcnt )
            {
                each = -1;
            }
            
            numColType = colortype;
            if( numDigit != -99 && numDigit < digitcnt )
            {
                if( zeroType == 1 )
                {
                    numColType = Consts.NumColor.GRAY;
                }
                else if( zeroType == 3 )
                {
                    numColType = Consts.NumColor.EMPTY;
                }
                else if( zeroType == 90 )
                {
                    // With zeroType 90, only the first padding slot becomes value 99. Type stays
                    // L_PLUS for the remaining iterations because the parameter itself is
                    // reassigned. Later padding slots are EMPTY.
                    if( !isFirstBer )
                    {
                        isFirstBer = true;
                        each = 99;  //バー
                        type = Consts.NumType.L_PLUS;
                    }
                    else
                    {
                        numColType = Consts.NumColor.EMPTY;
                    }
                }
            }

            if( num == -111111 )  //表示nums分「―」で埋める
            {
                nums[i].SetXSHyphen();
            }
            else if( num == -1 )
            {
                // Example: for num -1 with five slots, the three rightmost slots get hyphens and
                // the other two get SetNum(-1, type), with no color argument.
                if( hcnt < 3 )
                {
                    nums[i].SetHyphen();
                    hcnt++;
                }
                else
                {
                    nums[i].SetNum( each , type );
                }
            }
            else
            {
                nums[i].SetNum( each , type , numColType );
            }
            
            divisor *= 10;
            digitcnt++; 
        }
    }
    
    /// <summary>
    /// The S, M, XS, ML and L wrappers below differ only in the NumType passed to UpdateNumsDigit.
    /// </summary>
    public static void UpdateNumsDigitS( ref Num[] nums,
                                         long num,
                                         int digitmax,
                                         int zeroType,
                                         Consts.NumColor colortype )
    {
        UpdateNumsDigit( ref nums,
                         Consts.NumType.SMALL,
                         num,
                         digitmax,
                         zeroType,
                         colortype );
    }
    
    public static void UpdateNumsDigitM( ref Num[] nums,
                                         long num,
                                         int digitmax,
                                         int zeroType,
                                         Consts.NumColor colortype )
    {
        UpdateNumsDigit( ref nums,
                         Consts.NumType.MIDDLE,
                         num,
                         digitmax,
                         zeroType,
                         colortype );
    }
    
    public static void UpdateNumsDigitXS( ref Num[] nums,
                                          long num,
                                          int digitmax,
                                          int zeroType,
                                          Consts.NumColor colortype )
    {
        UpdateNumsDigit( ref nums,
                         Consts.NumType.XSMALL,
                         num,
                         digitmax,
                         zeroType,
                         colortype );
    }

    public static void UpdateNumsDigitML( ref Num[] nums,
                                         long num,
                                         int digitmax,
                                         int zeroType,
                                         Consts.NumColor colortype )
    {
        UpdateNumsDigit( ref nums,
                         Consts.NumType.MLARGE,
                         num,
                         digitmax,
                         zeroType,
                         colortype );
    }

    public static void UpdateNumsDigitL( ref Num[] nums,
                                         long num,
                                         int digitmax,
                                         int zeroType,
                                         Consts.NumColor colortype )
    {
        UpdateNumsDigit( ref nums,
                         Consts.NumType.LARGE,
                         num,
                         digitmax,
                         zeroType,
                         colortype );
    }

    /// <summary>
    /// Lays out from the rightmost slot: the first shown slot sits at x 0 and each next one sits
    /// width + margin further left. Empty slots are deactivated and skipped. total collects the
    /// widths plus one margin for each shown slot that is not the last array element.
    /// </summary>
    public static void UpdateNumsPosition( ref Num[] nums,
                                           ref GameObject view,
                                           bool isCenter,
                                           int offset,
                                           int margin,
                                           int direction )
    {
        int size = 0;
        float total = 0;
        for( int i = nums.Length-1; i >= 0; i-- )
        {
            Num num = nums[i];

            if( num.IsEmpty() )
            {
                if( num.gameObject.activeSelf )
                {
                    num.gameObject.SetActive( false );
                }

                continue;
            }

            int width = nums[i].width;
        
            if( i < nums.Length - 1 )
            {
                total += margin;
            }

            if( ! num.gameObject.activeSelf )
            {
                num.gameObject.SetActive( true );
            }
            num.positionX = size;
            size -= width + margin;
            total += width;
        }
                
        // Example: three shown digits of width 10 with margin 4 sit at 0, -14 and -28, and total
        // is 38, so centering puts the view at 19 + offset. If direction is -1 as well, that later
        // assignment overrides the centered x.
        if( isCenter )
        {
            Vector3 newpos = view.transform.localPosition;
            newpos.x = (total / 2) + offset;
            view.transform.localPosition = newpos;
        }
        if( direction == -1 )
        {
            Vector3 newpos = view.transform.localPosition;
            newpos.x = total + offset;
            view.transform.localPosition = newpos;
        }
    }

    /// <summary>
    /// Uses the default direction 1, so only isCenter can move the view.
    /// </summary>
    public static void UpdateNumsPosition( ref Num[] nums,
                                           ref GameObject view,
                                           bool isCenter,
                                           int offset,
                                           int margin )
    {
        UpdateNumsPosition( ref nums, ref view, isCenter, offset, margin, 1 );
    }

    /// <summary>
    /// Uses the default margin of 4.
    /// </summary>
    public static void UpdateNumsPosition( ref Num[] nums,
                                           ref GameObject view,
                                           bool isCenter,
                                           int offset )
    {
        UpdateNumsPosition( ref nums, ref view, isCenter, offset, 4 );
    }

    /// <summary>
    /// Indices outside 0–1000 return "-" instead of indexing GEM_NAMES.
    /// </summary>
    public static string GetGemName( int i )
    {
        if( i < 0 || i >= 1001 )
        {
            return "-";
        }
        return LocalizeText( Define.GEM_NAMES[ i ] );
    }

    public static string GetGemName( Consts.RockType type )
    {
        return GetGemName( GemNum( type ) );
    }

    public static string GetGemName( Consts.MissionType type )
    {
        return GetGemName( GemNum( type ) );
    }

    /// <summary>
    /// Gem index is the enum's offset from RUBY, so RUBY maps to 0; GetGemNumber computes the same
    /// value.
    /// </summary>
    public static int GemNum( Consts.RockType type )
    {
        return (int)type - (int)Consts.RockType.RUBY;
    }

    public static int GemNum( Consts.MissionType type )
    {
        return (int)type - (int)Consts.MissionType.RUBY;
    }

    /// <summary>
    /// Unity's integer Range excludes its maximum, so end + 1 makes both ends inclusive; e.g. (1,
    /// 3) yields 1, 2 or 3.
    /// </summary>
    public static int RandomRange( int start, int end )
    {
        if( start == end )
        {
            return start;
        }
        return UnityEngine.Random.Range( start, end + 1 );
    }

    /// <summary>
    /// Returns 0 to n - 1, so RandomPer yields 0–98.
    /// </summary>
    public static int Random0ToN( int n )
    {
        return UnityEngine.Random.Range( 0, n );
    }

    public static int RandomPer()
    {
        return Random0ToN( 99 );
    }

    /// <summary>
    /// type 0 converts full-width digits and commas to ASCII; any other type converts ASCII to
    /// full-width. The loop count is Length / columns, i.e. the 11 rows.
    /// </summary>
    public static string StrConv( string str, int type )
    {
        int from;
        if( type == 0 )
        {
            from = 0;
        }
        else
        {
            from = 1;
        }
        int to = type != 0 ? 0 : 1;
        for( int i = 0; i < chardata.Length / chardata.GetLength( 1 ); i++ )
        {
            str = str.Replace( chardata[ i, from ], chardata[ i, to ] );
        }
        return str;
    }

    public static bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsIPhone()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// Both bounds are exclusive, so GEM and GEMMAX themselves are not gems; IsGem performs the
    /// same test.
    /// </summary>
    public static bool IsRockTypeGem( Consts.RockType type )
    {
        return (int)type > (int)Consts.RockType.GEM && (int)type < (int)Consts.RockType.GEMMAX;
    }

    /// <summary>
    /// Starts from the localized default text and, if the response has texts, picks a random entry
    /// and the column given by the LANGUAGE-NUMBER string. Any failure, such as a non-numeric
    /// language number or an index out of range, falls back to the default before the footer is
    /// appended.
    /// </summary>
    public static IEnumerator Share(ShareResponse share)
    {
        string message = Utility.LocalizeText("SHARE-TEXT");
        if (share != null && share.HasText)
        {
            try
            {
                int pick = Utility.Random0ToN(share.Total);
                int language =
                    int.Parse(Utility.LocalizeText("LANGUAGE-NUMBER"));

                message = share.Texts[pick][language];

                Debug.Log("Get ShareResponse. | No." + pick);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                message = Utility.LocalizeText("SHARE-TEXT");
            }
        }

        message += Define.SHARE_FOOTER();
        Debug.Log( "MESSAGE | " + message );

        string url = null;
        SocialConnector.SocialConnector.Share(message, url);
        // Coroutine form: it yields once only after the share call has been made.
        yield return null;
    }

    /// <summary>
    /// Attaches whatever PNG currently sits at ScreenshotPath, such as the one SetShareCharacter
    /// writes.
    /// </summary>
    public static IEnumerator Share(long score, long total)
    {
		string message = Message( score, total );
    	string url = null;
        string textureUrl = ScreenshotPath();
        Debug.Log( "MESSAGE | " + message );
        SocialConnector.SocialConnector.Share(message, url, textureUrl);
    	yield return null;
    }

	public static IEnumerator Share(long score, long total, SocialConnector.ServiceType type)
	{
		string message = Message( score, total );
		string url = null;
		string textureUrl = ScreenshotPath();
        Debug.Log( "MESSAGE | " + message + ", type: " + type );
		SocialConnector.SocialConnector.PostMessage( type, message, url, textureUrl);
		yield return null;
	}

    public static IEnumerator Share(string text, SocialConnector.ServiceType type)
    {
        string url = null;
        string textureUrl = ScreenshotPath();
        Debug.Log( "MESSAGE | " + text + ", type: " + type );
        SocialConnector.SocialConnector.PostMessage( type, text, url, textureUrl);
        yield return null;
    }

    /// <summary>
    /// Derives the resource name by replacing "chara" in the sprite name, e.g. "chara01" becomes
    /// "Shares/share-01". The texture is enlarged four times with point sampling and saved as the
    /// share screenshot. A missing resource writes nothing and leaves any earlier file in place.
    /// </summary>
    public static void SetShareCharacter( Character chara,
                                          SocialConnector.ServiceType type )
    {
        string shareImg = chara.sprite.Replace( "chara", "share-" );
        string resourcePath = string.Format( "Shares/{0}", shareImg );
        
        Texture2D texture = Resources.Load( resourcePath ) as Texture2D;
        if( texture != null )
        {
            TextureScale.Point( texture, texture.width * 4, texture.height * 4 );
            Utility.WriteTexturePNG( ScreenshotPath(), texture );
            // The asset is unloaded only after its PNG bytes have been written.
            Resources.UnloadAsset( texture );
        }
    }

	/// <summary>
	/// Formats the score with thousands separators, e.g. 1234567 becomes "Score:1,234,567pt!! "
	/// followed by the footer; total is not used in the text.
	/// </summary>
	private static string Message( long score, long total )
	{
		return string.Format( "Score:{0:#,0}pt!! " + Define.SHARE_FOOTER(), score );
	}

	public static string ScreenshotPath()
	{
        return Application.persistentDataPath + "/" + ScreenshotFileName();
	}

	public static string ScreenshotFileName()
	{
		return "screenshot.png";
	}

	public static bool IsGem( Consts.RockType type )
	{
		return (int)Consts.RockType.GEM < (int)type && (int)Consts.RockType.GEMMAX > (int)type;
	}

    public static bool IsRareGem( Consts.RockType type )
    {
        return type == Consts.RockType.TOPAZ  ||
               type == Consts.RockType.GARNET ||
               type == Consts.RockType.ALEXANDRITE ||
               type == Consts.RockType.ORICHALCUM;
    }

	public static int GetGemNumber( Consts.RockType type )
	{
        return (int)type - (int)Consts.RockType.RUBY;
	}

	public static bool IsEquipEmpty( Consts.EquipmentType type )
	{
		return type == Consts.EquipmentType.EMPTY;
	}

    /// <summary>
    /// Subtraction clamped at zero unless useMinus is true; e.g. (3, 5, false) gives 0 and (3, 5,
    /// true) gives -2.
    /// </summary>
    public static int Convert( int d, int s, bool useMinus )
    {
        int result = d - s;
        if( ! useMinus && result < 0 )
        {
            result = 0;
        }

        return result;
    }

    public static int Convert( int d, int s )
    {
        int result = d - s;
        if( result < 0 )
        {
            result = 0;
        }

        return result;
    }

    public static long Convert( long d, long s )
    {
        long result = d - s;
        if( result < 0 )
        {
            result = 0;
        }
		
        return result;
    }

    public static long Convert( long d, int s )
    {
        long result = d - s;
        if( result < 0 )
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Tests bit n of d - s after clamping, so a negative difference tests as 0 and has no bits
    /// set.
    /// </summary>
    public static bool HasItem( int d, int s, int n )
    {
        int c = Convert( d, s );
        int b = Bit( n );
        return (c & b) == b;
    }
    
    public static bool Has( int i, int n )
    {
        int mask = Bit( n );
        return (i & mask) == mask;
    }

    /// <summary>
    /// Power of two through a float Pow cast to int, e.g. Bit(3) = 8.
    /// </summary>
    public static int Bit( int t )
    {
        return (int)UnityEngine.Mathf.Pow( 2, t);
    }

	/// <summary>
	/// Range is 1000 to 8999 inclusive.
	/// </summary>
	public static int SprinkleSalt()
	{
		return 1000 + Random0ToN( 8000 );
	}

	public static void OpenStorePage()
	{
		Debug.Log( "OpenStorePage()" );
		// Uses the market: URI scheme with the configured app id, which relies on the device
		// having a handler for that scheme.
		Application.OpenURL( "market://details?id=" + Define.APP_STORE_ID );
	}

	/// <summary>
	/// Any reachability other than NotReachable counts as connected; this reports the network type,
	/// not whether a host can be reached.
	/// </summary>
	public static bool IsNetworkConnected()
	{
		if( Application.internetReachability == NetworkReachability.NotReachable )
			return false;

		return true;
	}

    /// <summary>
    /// FileInfo.Create overwrites any existing file. true means every byte was written; an
    /// IOException is logged and gives false, while other exception types propagate to the caller.
    /// </summary>
    public static bool WriteFile( string path, byte[] bytes )
    {
        Debug.Assert( ! string.IsNullOrEmpty( path ) );
        Debug.Assert( bytes != null );

        bool result = false;

        try
        {
            FileInfo info = new FileInfo( path );
            using( FileStream stream = info.Create() )
            {
                stream.Write( bytes, 0, bytes.Length );
                stream.Flush();
                stream.Close();

                result = true;
            }
        }
        catch( IOException e )
        {
            Debug.LogException( e );
        }

        return result;
    }

    /// <summary>
    /// Returns WriteFile's result, so a write failure after encoding still reports false.
    /// </summary>
    public static bool WriteTexturePNG( string path, Texture2D texture )
    {
        Debug.Assert( ! string.IsNullOrEmpty( path ) );
        Debug.Assert( texture != null );

        byte[] pngData = texture.EncodeToPNG();
        return Utility.WriteFile( path, pngData );
    }
}
