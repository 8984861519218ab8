/*
 * Sends analytics events for gameplay, settings, shop, sharing, tutorials and purchases to Tapjoy
 * and Facebook App Events. Each public method builds a category and sub-event name from its
 * arguments, often adding a game mode name and a displayed level, then passes them to one of two
 * private senders. The event sender reports to Tapjoy only while it is connected, and to Facebook
 * only once the SDK is initialized. The purchase sender first looks up the price in the store's
 * currency packs. Exceptions raised while sending are caught and logged rather than reaching the
 * caller.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;
using Soomla.Store;

/// <summary>
/// Holds no state; every member is static and each call is sent at once.
/// </summary>
public class KPI {
	public enum ContinueSubEvent {
		Orichalcum,
		MovieAD,
		MovieAdPreparation,
	};

	public enum GameSettingEvent {
		BGM,
		SE,
		ShowTutorial,
		PlayMovieShare,
		Language,
		LanguageSystem,
	};

	public enum GameModeSubEvent {
		Play,
		Clear,
		Die,
		Retry,
		Title,
		Continue,
		Present,
	};
	public enum DeathSubEvent {
		Shorted,
		Died,
	};
	public enum UsedOrichalcumType {
		Equip,
		Trade,
		OnetimeItem,
		Continue,
	};
	public enum SharePoint {
		Title,
		Result,
		CharacterSelect,
		UnlockCharacter,
	}
	public enum TitleSubEvent {
		Play,
		Shop,
		Store,
		CharacterSelect,
		Share,
		OBOK,
	}
	/// <summary>
	/// The number is always turned into a string and sent as param1, even when it is the default 0.
	/// So every event routed here carries Param1 "0" or higher on Facebook.
	/// </summary>
	static void TrackEvent( string category, string name, long param = 0 )
	{
		TrackEvent( category, name, param.ToString(), null, null, 0, null, 0, null, 0 );
	}
	static void TrackEvent( string category, string name, string param1, string param2, string value1name = null, long value1 = 0, string value2name = null, long value2 = 0, string value3name = null, long value3 = 0 )
	{
		try{
			Debug.Assert( ! string.IsNullOrEmpty( category ) );
			// A null or empty sub-event is sent as the literal text "null", so neither service
			// receives an empty name.
			if( string.IsNullOrEmpty( name ) ) {name = "null";}

			if( Tapjoy.IsConnected )
			{
				Tapjoy.TrackEvent( category, name, param1, param2, value1name, value1, value2name, value2, value3name, value3 );
			}
			if( FB.IsInitialized )
			{
	            // The sub-event goes under "SubEvent". Optional entries are added only when their
	            // string or value name is non-empty. Values are keyed Value1 to Value3 rather than
	            // by their names, so the names themselves never reach Facebook.
	            var dic = new Dictionary<string, object>();
	            dic.Add( "SubEvent", name );
	            if( ! string.IsNullOrEmpty( param1 ) ) dic.Add( "Param1", param1 );
	            if( ! string.IsNullOrEmpty( param2 ) ) dic.Add( "Param2", param2 );
	            if( ! string.IsNullOrEmpty( value1name ) ) dic.Add( "Value1", value1 );
	            if( ! string.IsNullOrEmpty( value2name ) ) dic.Add( "Value2", value2 );
	            if( ! string.IsNullOrEmpty( value3name ) ) dic.Add( "Value3", value3 );

	            FB.AppEvents.LogEvent( category, null, dic );
	        }
		}
		catch( Exception e )
		{
			Debug.LogException( e );
		}
	}
	static void TrackPurchase( string product_id )
	{
		try{
			Debug.Assert( ! string.IsNullOrEmpty( product_id ) );
			
			// If no market-bought pack has this product id, price stays 0 and the purchase is
			// still reported at that price.
			double price = 0;
			foreach( VirtualCurrencyPack pack in StoreInfo.CurrencyPacks )
			{
				if( pack.PurchaseType is PurchaseWithMarket )
				{
					MarketItem m = ((PurchaseWithMarket)pack.PurchaseType).MarketItem;
					if( m.ProductId == product_id )
					{
						price = m.Price;
						break;
					}
				}
			}
			Debug.Log( "[KPI] TrackPurchase. product_id: " + product_id + ", price: " + price );

			if( Tapjoy.IsConnected )
			{
				// Both services receive the price labelled as USD, whatever currency the store
				// item uses.
				Tapjoy.TrackPurchase( product_id, "USD", price, null );
			}
			if( FB.IsInitialized )
			{
	            var dic = new Dictionary<string, object>();
	            dic.Add( "ProductId", product_id );

	            FB.AppEvents.LogPurchase( (float)price, "USD", dic );
			}
		}
		catch( Exception e )
		{
			Debug.LogException( e );
		}
	}
	/// <summary>
	/// Any mode outside the three listed cases is reported as "Empty".
	/// </summary>
	static string GameModeToEventName( Consts.GameMode mode )
	{
		switch( mode )
		{
			case Consts.GameMode.NORMAL: return "Work";
			case Consts.GameMode.ENDLESS: return "Endless";
			case Consts.GameMode.CHALLENGE: return "Challenge";
			default: return "Empty";
		}
	}
	static string PowerUpTypeToString( Consts.PowerUpType type ) {
		string result = type.ToString();
		// Keeps the first character's case raised and lowers the rest, so an enum name like
		// ABC_DEF becomes "Abc_def"; underscores are kept.
		result = char.ToUpper( result[ 0 ] ) + result.ToLower().Substring( 1 );
		return result;
	}
	static string RockTypeToEventName( Consts.RockType type )
	{
		string result = type.ToString();
		result = char.ToUpper( result[ 0 ] ) + result.ToLower().Substring( 1 );
		return result;
	}
	static int ViewGameModeLevel( Consts.GameMode mode, int lv){
		// Only the normal mode shifts the level by one (lv 4 is reported as 5).
		// Every other mode reports lv as passed.
		return (mode == Consts.GameMode.NORMAL) ? lv + 1 : lv;
	}
	//IAP課金シーン
	public static void Purchase( string product_id, bool verify_successed ){
		// A failed verification is appended to the id, for example "item VerifyError". Such an id
		// matches no pack, so its price is reported as 0.
		TrackPurchase( product_id + ( ! verify_successed ? " VerifyError" : string.Empty ) );
	}
	//起動
 	public static void Boot()
	{
		// The storage version goes through the numeric overload and ends up as param1 text.
		TrackEvent( "Check-Play", GameModeSubEvent.Play.ToString(), Define.STORAGE_VRESION );
	}
	public static void Setting( GameSettingEvent ev, string sub ){
		// Sends two events. The first has a per-setting category with the value as sub-event. The
		// second groups all settings under "Setting", with the setting name as sub-event and the
		// value as param1.
		TrackEvent( "Setting-" + ev.ToString(), sub );
		TrackEvent( "Setting", ev.ToString(), sub, null );
	}
	public static void Setting( GameSettingEvent ev, bool sub )
	{
		Setting( ev, ( sub ? "YES" : "NO" ) );
	}
	public static void Title( KPI.TitleSubEvent sub )
	{
		TrackEvent( "Title", sub.ToString() );
	}
	//プレイ状況
	public static void UserProgress( Consts.GameMode mode, int lv, string character, string equip )
	{
		// Normal mode at lv 4 gives the sub-event "Work-5". Character and equipment are sent as
		// param1 and param2.
		TrackEvent( "Progress", GameModeToEventName( mode ) + "-" + ViewGameModeLevel( mode, lv ), character, equip );
	}
	public static void Death( Consts.GameMode mode, DeathSubEvent sub, int lv )
	{
		TrackEvent( "Death-" + GameModeToEventName( mode ), sub.ToString(), ViewGameModeLevel( mode, lv ) );
	}
	public static void GameMode( Consts.GameMode mode, GameModeSubEvent sub, int lv )
	{
		TrackEvent( "GameMode-" + GameModeToEventName( mode ), sub.ToString(), ViewGameModeLevel( mode, lv ) );
	}
	public static void Continue( Consts.GameMode mode, ContinueSubEvent sub, int lv )
	{
		TrackEvent( "Continue-" + GameModeToEventName( mode ), sub.ToString(), ViewGameModeLevel( mode, lv ) );
	}
	public static void ContinueSuccess( Consts.GameMode mode, ContinueSubEvent sub, int lv )
	{
		// Uses the same category as Continue, with "-Success" added to the sub-event, for example
		// "MovieAD-Success".
		TrackEvent( "Continue-" + GameModeToEventName( mode ), sub.ToString() + "-Success", ViewGameModeLevel( mode, lv ) );
	}
	public static void PurchasePromptDialog( bool yes )
	{
		TrackEvent( "PurchasePrompt-Dialog", ( yes ? "YES" : "NO" ) );
	}
	public static void PurchasePromptEquipment( string equip )
	{
		TrackEvent( "PurchasePrompt-Equipment", equip );
	}
	public static void PurchasePromptTrade( Consts.RockType type, int rate )
	{
		TrackEvent( "PurchasePrompt-Trade", RockTypeToEventName( type ), rate );
	}
	public static void PurchasePromptOneTimeItem( Consts.GameMode mode, int lv )
	{
		TrackEvent( "PurchasePrompt-OneTimeItem", GameModeToEventName( mode ), ViewGameModeLevel( mode, lv ) );
	}
	public static void PurchasePromptContinue( Consts.GameMode mode, int lv )
	{
		TrackEvent( "PurchasePrompt-Continue", GameModeToEventName( mode ), ViewGameModeLevel( mode, lv ) );
	}
	public static void OrichalcumTrade( Consts.RockType type, int rate )
	{
		TrackEvent( "Orichalcum-Trade", RockTypeToEventName( type ), rate );
	}
	public static void OrichalcumEquipment( string equip )
	{
		TrackEvent( "Orichalcum-Equipment", equip );
	}
	public static void OrichalcumOneTimeItem( string item )
	{
		TrackEvent( "Orichalcum-OneTimeItem", item );
	}
	public static void OrichalcumContinue( Consts.GameMode mode, int num )
	{
		TrackEvent( "Orichalcum-Continue", GameModeToEventName( mode ), num );
	}

	public static void UsedOrichalcum( UsedOrichalcumType type, string name, int value )
	{
		// The value is sent twice: once named after the item and once as "Total". On Facebook
		// these appear as Value1 and Value2 with the same number.
		TrackEvent( "Used", "Orichalcum", type.ToString(), name, name, value, "Total", value );
	}
	public static void UsedOrichalcum( Consts.RockType rock, int value )
	{
		UsedOrichalcum( UsedOrichalcumType.Trade, RockTypeToEventName( rock ), value );
	}

	public static void ShopStatus( Consts.PowerUpType type, int rank )
	{
		// Ranks are reported from 1, so rank 0 is sent as 1.
		TrackEvent( "Shop-Status", PowerUpTypeToString( type ), rank + 1 );
	}
	public static void ShopEquipment( string equip )
	{
		TrackEvent( "Shop-Equipment", equip );
	}
	public static void ShopTrade( Consts.RockType src_type, Consts.RockType dest_type, int rate )
	{
		// The source rock type is part of the category, and the destination type is the sub-event.
		TrackEvent( "Shop-Trade-" + RockTypeToEventName( src_type ), RockTypeToEventName( dest_type ), rate );
	}
	//キャラクター解除
	public static void UnlockCharacter( string name )
	{
		TrackEvent( "Unlock-Character", name );
	}
	public static void UnlockCharacterDialog( string name, bool select )
	{
		// The choice is encoded as 1 when selected and 0 otherwise.
		TrackEvent( "Unlock-CharacterDialog", name, ( select ) ? 1 : 0 );
	}

	//キャラ変更（キャラ名）
	public static void UseCharacter( Consts.GameMode mode, string name, int lv)
	{
		string eventname = "Use-Character-" + GameModeToEventName( mode );
		TrackEvent( eventname, name, ViewGameModeLevel( mode, lv ) );
	}
	//装備変更（装備名）
	public static void UseEquipment( Consts.GameMode mode, string equip, int lv)
	{
		string eventname = "Use-Equipment-" + GameModeToEventName( mode );
		TrackEvent( eventname, equip, ViewGameModeLevel( mode, lv ) );
	}
	public static void UseOneTimeItem( Consts.GameMode mode, string equip, int lv)
	{
		string eventname = "Use-OneTimeItem-" + GameModeToEventName( mode );
		TrackEvent( eventname, equip, ViewGameModeLevel( mode, lv ) );
	}
	public static void Interstitial( int show_time ){
		TrackEvent( "Interstitial", "View", show_time );
	}

	//SNSシェア
	public static void Share( KPI.SharePoint point, string service, string character_name = null )
	{
		// The service is sent as param1 and the character name as param2. Facebook omits Param2
		// when no name is given.
		TrackEvent( "SNS", "Share", service, character_name );
	}
	public static void ShareResult( Consts.GameMode mode, string service, int lv, long score)
	{
		string eventname = string.Format("Share-Result-{0}-{1}", GameModeToEventName( mode ), service );
		// Two events share one category, for example "Share-Result-Work-Twitter": one carries the
		// displayed stage and one carries the score.
		TrackEvent( eventname, "Stage", ViewGameModeLevel( mode, lv ) );
		TrackEvent( eventname, "Score", score );
	}
	public static void ShareCharacter( string service, string character_name)
	{
		string eventname = string.Format("Share-Character-{0}", service );
		TrackEvent( eventname, character_name );
	}
	public static void LeaderBoard( long score)
	{
		// Both params are null, so Facebook gets only SubEvent and Value1, while Tapjoy gets the
		// score as a value named "Score".
		TrackEvent( "LeaderBoard", "Score", null, null, "Score", score );
	}
	public static void Tutorial( Consts.TutorialMode mode, int start )
	{
		string eventname = "Tutorial-Progress";
		// Any nonzero start counts as finished. FIRST with start 1 gives "First-Finish"; with 0 it
		// gives "First-Start".
		string evenvalue = (start != 0) ?  "Finish" : "Start";
		string progress = string.Format("{0}-{1}", TutorialModeToEventName(mode), evenvalue );
		TrackEvent( eventname, progress );
	}
	static string TutorialModeToEventName( Consts.TutorialMode mode )
	{
		switch( mode )
		{
			case Consts.TutorialMode.FIRST: return "First";
			case Consts.TutorialMode.WORK: return "Work";
			case Consts.TutorialMode.SHOP: return "Shop";
			case Consts.TutorialMode.CHARACHANGE: return "CharaChange";
			case Consts.TutorialMode.ONETIME: return "Onetime";
			case Consts.TutorialMode.ENDLESS: return "Endless";
			case Consts.TutorialMode.MODECHANGE: return "ModeChange";
			// Tutorial modes missing from the switch are reported as "Empty".
			default: return "Empty";
		}
	}
	public static void Present( Consts.GameMode mode, int lv, Consts.PresentProcess process)
	{
		string eventname = "Present-" + GameModeToEventName( mode );
		string presentProcess = PresentProcessToEventName(process);
		// Normal mode at lv 2 with SUCCESS sends category "Present-Work", sub-event "Success" and
		// param "3".
		TrackEvent( eventname, presentProcess, ViewGameModeLevel( mode, lv ) );
	}
	static string PresentProcessToEventName( Consts.PresentProcess process )
	{
		switch( process )
		{
			case Consts.PresentProcess.SHOW:		return "Show";
			case Consts.PresentProcess.TRY:			return "Try";
			case Consts.PresentProcess.SUCCESS:		return "Success";
			case Consts.PresentProcess.PREPARATION:	return "Preparation";
			// Unlisted present steps are reported as "Empty".
			default: return "Empty";
		}
	}
}
