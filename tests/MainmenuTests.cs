/*
 * Drives the main menu scene through the test harness: each test loads MAINMENU, clicks named
 * objects and checks the texts, objects, singletons and files that result. Heart state is seeded
 * through HeartManager before the menu loads. Coins come from the default save or from
 * GameData.SetServerData, and popups are opened either by the menu's own rules or directly through
 * PopupManager. Hearts must be set before Menu() so the loaded scene draws them. Later calls to
 * Hearts change the manager's values at once, but the shown texts only after a step or reload.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MainmenuTests : GameTest
{
	/// <summary>
	/// Current UTC time in whole Unix seconds, used to place refill times a set number of seconds
	/// in the past.
	/// </summary>
	static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	// The save is read first, so the hearts set here are not overwritten by it.
	static void Hearts( int count, int lastUpdate )
	{
		GameData.Instance.GetCoin();
		// LoadSaveFile takes a heart count and the time of the last refill, and the refills due
		// since then are added on top.
		HeartManager.Instance.LoadSaveFile( count, lastUpdate );
	}

	/// <summary>
	/// Loads the menu and runs one engine step, so coins, hearts and the timer are drawn before any
	/// assert.
	/// </summary>
	void Menu()
	{
		Load( "MAINMENU" );
		Engine.Step();
	}

	[Fact]
	public void MenuShowsCoinsAndFullHearts()
	{
		Menu();
		// A fresh save starts with 1000 coins and full hearts, so the refill timer shows its
		// placeholder and no popup opens.
		Assert.Equal( "1000", Text( "textCoin" ) );
		for( int i = 0; i < ConfigData.HEART_MAX_COUNT; ++i )
		{
			Assert.NotNull( Find( "heartFull[" + i + "]" ) );
			Assert.Null( Find( "heartEmpty[" + i + "]" ) );
		}
		Assert.Equal( "--:--", Text( "textHeartTime" ) );
		Assert.Null( Find( "rootPopup" ) );
	}

	[Fact]
	public void HeartsRefillEachIntervalUpToTheCapAndStayInTheSave()
	{
		// With 2 hearts and 1500 s elapsed, 1500 = 2 × 600 + 300, so 2 hearts return and indexes 0
		// to 3 are full. The leftover 300 s leaves 5:00 to the next heart, which fits one heart
		// per 600 s, and 4:59 allows for a second ticking over.
		Hearts( 2, Now - 1500 );
		Menu();
		Assert.NotNull( Find( "heartFull[3]" ) );
		Assert.NotNull( Find( "heartEmpty[4]" ) );
		Assert.Matches( "^0(5:00|4:59)$", Text( "textHeartTime" ) );
		// 6000 s is ten refills from 3, but the count stops at 5.
		Hearts( 3, Now - 6000 );
		Assert.Equal( 5, HeartManager.Instance.CurrentCount );
		// A count above the cap is not cut down, and the timer shows the excess over the cap
		// instead of a time.
		Hearts( 7, Now - 6000 );
		Engine.Step();
		Assert.Equal( "+2", Text( "textHeartTime" ) );
		Assert.Equal( 7, HeartManager.Instance.CurrentCount );

		int last = Now - 100;
		Hearts( 2, last );
		GameData.Instance.Save();
		// Nulling the private static instance fields makes the next access build both singletons
		// anew, and GetCoin reads the save back first, so the asserts see only what was saved.
		foreach( Type type in new[] { typeof( GameData ), typeof( HeartManager ) } )
			type.GetField( "m_instance", BindingFlags.Static | BindingFlags.NonPublic ).SetValue( null, null );
		GameData.Instance.GetCoin();
		Assert.Equal( 2, HeartManager.Instance.CurrentCount );
		Assert.Equal( last, HeartManager.Instance.LastUpdateTime );
	}

	[Fact]
	public void PlaySpendsOneHeartAndLoadsTheGameHalfASecondLater()
	{
		Menu();
		// The first click spends one heart, swaps the menu music for the button sound and writes
		// setting.json.
		Click( "btnStart" );
		Assert.Equal( 4, HeartManager.Instance.CurrentCount );
		Assert.True( Playing( AudioManager.Instance.audioClipPlayButton ) );
		Assert.False( Playing( AudioManager.Instance.audioClipMainmenuBG ) );
		Assert.True( File.Exists( Path.Combine( Application.persistentDataPath, "setting.json" ) ) );
		// A second click while the start is pending spends nothing, and the scene changes only
		// once 0.5 s have run.
		Click( "btnStart" );
		Engine.Run( 0.4f );
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
		Assert.Equal( 4, HeartManager.Instance.CurrentCount );
		Engine.Run( 0.1f );
		Assert.Equal( "MAINGAME", Engine.CurrentScene );
	}

	[Fact]
	public void NoHeartsOpensNotEnoughClothAndItsShopLoadsTheShop()
	{
		// Zero hearts with a refill time of now, so no heart has come back yet.
		Hearts( 0, Now );
		Menu();
		Click( "btnStart" );
		Assert.Equal( "Run out of clothes \nfor playing.", Text( "textMsg" ) );
		Assert.NotNull( Find( "rootPopup/btnOk" ) );
		// A full second of engine time still leaves the menu, so no game start was queued.
		Engine.Run( 1f );
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
		Click( "rootPopup/btnShop" );
		Assert.Equal( "SHOP", Engine.CurrentScene );
	}

	[Fact]
	public void ControlButtonShowsTheModeAndSwitchesIt()
	{
		Menu();
		// The button shown names the current mode, and the trace implies TILT at start: btnTilt
		// shows, one click brings btnTouch, and a second click returns to TILT.
		Assert.Null( Find( "btnTouch" ) );
		Assert.NotNull( Find( "tutorialControlType" ) );
		Click( "btnTilt" );
		Assert.Null( Find( "btnTilt" ) );
		Assert.Null( Find( "tutorialControlType" ) );
		Click( "btnTouch" );
		Assert.Equal( ConfigData.EControlType.TILT, SettingData.Instance.CurrentControlMode );
		// The third click leaves the other mode, and reloading the menu checks that both the mode
		// and the cleared tutorial hint survive.
		Click( "btnTilt" );
		Menu();
		Assert.NotNull( Find( "btnTouch" ) );
		Assert.Null( Find( "tutorialControlType" ) );
		// Starting a game writes the settings file that is read back here.
		Click( "btnStart" );
		IDictionary saved = MiniJSON.Json.Deserialize( File.ReadAllText( Path.Combine( Application.persistentDataPath, "setting.json" ) ) ) as IDictionary;
		Assert.Equal( 1L, saved["control"] );
		Assert.Equal( false, saved["tutorial"] );
	}

	[Fact]
	public void BoostsTakeTheirCoinsAndCancelRefunds()
	{
		Menu();
		Assert.NotNull( Find( "tutorialItems" ) );
		// Coins go from 1000 to 600 after this boost, then to 100 after the next one, for a total
		// of 900. The third boost costs more than 100, so it is refused and its buy button stays.
		Click( "btnNoGreen[0]" );
		Assert.Null( Find( "tutorialItems" ) );
		Assert.Equal( "600", Text( "textCoin" ) );
		Assert.Null( Find( "btnNoGreen[0]" ) );
		Assert.Equal( "Remove green sticky block \nand candy.", Text( "textDescription" ) );
		Click( "btnBooster[0]" );
		Assert.Equal( "900", Text( "textTotalCost" ) );
		Click( "btnTensec[0]" );
		Assert.Equal( "Not enough Coin.", Text( "textMsg" ) );
		Assert.Equal( "100", Text( "textCoin" ) );
		Assert.NotNull( Find( "btnTensec[0]" ) );
		Click( "rootPopup/btnOk" );
		// The [1] buttons cancel a chosen boost and return its coins, bringing the total back to 0
		// and the buy button back.
		Click( "btnNoGreen[1]" );
		Click( "btnBooster[1]" );
		Assert.Equal( "1000", Text( "textCoin" ) );
		Assert.Equal( "0", Text( "textTotalCost" ) );
		Assert.NotNull( Find( "btnBooster[0]" ) );
	}

	[Fact]
	public void UpgradeRaisesTheLevelForItsPriceUntilTheMax()
	{
		// 12000 coins cover every purchase below and are set before the menu reads them.
		GameData.Instance.SetServerData( new Hashtable { { "coin", 12000 } } );
		Menu();
		Click( "btnJumpLevel" );
		Assert.Equal( "Upgrade jump height.\n+10%", Text( "textDescription" ) );
		Assert.Equal( "450", Text( "textCoinLevelUp" ) );
		// Each jump click fills one charge. The fourth click, after 4 × 450 coins, makes Lv.1,
		// clears the charges and doubles the price to 900.
		Click( "btnUpgrade" );
		Assert.NotNull( Find( "spriteCharges[0]" ) );
		Assert.Null( Find( "spriteCharges[1]" ) );
		for( int i = 0; i < 3; ++i ) Click( "btnUpgrade" );
		Assert.Equal( "Lv.1", Text( "textUpgradeLevel" ) );
		Assert.Equal( "900", Text( "textCoinLevelUp" ) );
		Assert.Null( Find( "spriteCharges[0]" ) );
		Assert.True( Playing( AudioManager.Instance.audioClipLevelUp ) );
		Assert.True( Get<MainmenuItem>().animationLevelUp.isPlaying );
		Click( "btnTimeLevel" );
		Assert.Equal( "180", Text( "textCoinLevelUp" ) );
		// The time upgrade rises one level per click, and ten clicks reach 10 for 9900 in all,
		// leaving 300.
		for( int i = 0; i < 10; ++i ) Click( "btnUpgrade" );
		Assert.Equal( 10, GameData.Instance.TimeLevel );
		Assert.NotNull( Find( "spriteUpgradeDisable" ) );
		Assert.Equal( 12000 - 1800 - 9900, GameData.Instance.GetCoin() );
		// At the maximum the button is disabled and a further click takes no coins.
		Click( "btnUpgrade" );
		Assert.Equal( 300, GameData.Instance.GetCoin() );
	}

	[Fact]
	public void SlideTweenEndMovesTheMenuAndItemGroups()
	{
		Menu();
		Mainmenu menu = Get<Mainmenu>();
		// Positions are checked right after each click with no engine step. The opened group sits
		// at its local origin and the other at HIDE_POSITION.
		Click( "btnItemGroupOpen" );
		Assert.Equal( Vector3.zero, menu.groupItemButton.transform.localPosition );
		Assert.Equal( ConfigData.HIDE_POSITION, menu.groupMenuButton.transform.position );
		Click( "btnItemGroupClose" );
		Assert.Equal( ConfigData.HIDE_POSITION, menu.groupItemButton.transform.position );
		Assert.Equal( Vector3.zero, menu.groupMenuButton.transform.localPosition );
	}

	[Fact]
	public void EachPopupOpensWithItsOwnButtonsAndEveryButtonClosesIt()
	{
		Menu();
		// Entry e lists what popup EMessage value e shows, so the array order must follow the
		// enum, and the first word is the button that fires the callback.
		string[] sets = { "btnOk btnShop", "btnOk btnShop spriteNotEnoughCloth", "btnOkCenter", "btnOkCenter spriteFail",
			"btnOkCenter", "btnOk btnCancel", "btnLogin btnCancel", "btnInvite btnCancel", "btnOk btnCancel" };
		string[] all = { "btnOkCenter", "btnOk", "btnCancel", "btnShop", "btnLogin", "btnInvite", "spriteNotEnoughCloth", "spriteFail" };
		for( int e = 0; e < sets.Length; ++e )
		{
			string[] shown = sets[e].Split( ' ' );
			// btnOkCenter popups have one button. The others are closed once with their second
			// button and once with their first, and only the first counts a call. Sprite entries
			// are never clicked.
			foreach( string button in shown[0] == "btnOkCenter" ? shown.Take( 1 ) : shown.Take( 2 ).Reverse() )
			{
				int calls = 0;
				// Each round opens a fresh popup with a new counter.
				PopupManager.Instance.OpenPopup( (PopupManager.EMessage)e, () => calls++ );
				// Every known child is checked both ways: present if listed, absent otherwise.
				foreach( string name in all ) Assert.Equal( shown.Contains( name ), Find( "rootPopup/" + name ) != null );
				Click( "rootPopup/" + button );
				Assert.Equal( button == shown[0] ? 1 : 0, calls );
				Assert.False( PopupManager.Instance.IsOpenPopup() );
				Assert.Null( Find( "rootPopup" ) );
				// btnShop also leaves for SHOP, so the menu is reloaded before the next popup.
				if( button == "btnShop" ) { Assert.Equal( "SHOP", Engine.CurrentScene ); Menu(); }
			}
		}
	}

	[Fact]
	public void BackKeyAsksToQuitAndOkQuits()
	{
		Menu();
		// Escape is read during the step, which opens the quit popup.
		Input.PressKey( KeyCode.Escape );
		Engine.Step();
		Assert.Equal( "Are you sure \nyou want to quit?", Text( "textMsg" ) );
		Click( "rootPopup/btnOk" );
		Assert.True( Engine.IsQuit );
	}

	[Fact]
	public void SignedOutAfterAPlayedGameTheMenuAsksToLogIn()
	{
		// Signed out with one game counted, the menu opens the login request, and logging in from
		// it swaps the menu's login button for invite.
		WithFacebook();
		PlayCountManager.Instance.PlayGame();
		Menu();
		Assert.Equal( "Please login \nFacebook.", Text( "textMsg" ) );
		Click( "rootPopup/btnLogin" );
		Assert.True( FlyingBoyFacebook.Instance.IsSessionValid() );
		Assert.Null( Find( "Mainmenu/btnLogin" ) );
		Assert.NotNull( Find( "Mainmenu/btnInvite" ) );
	}

	/// <summary>
	/// Fakes a return from a round: MAINGAME is made current before the menu is requested, and two
	/// engine steps run before any assert.
	/// </summary>
	void BackFromGame()
	{
		Engine.CurrentScene = "MAINGAME";
		SceneManager.Instance.ChangeScene( SceneManager.ESCENE.MAINMENU );
		Engine.Step();
		Engine.Step();
	}

	[Fact]
	public void BackFromARoundWithNoHeartsAsksForAReviewThatPaysOnce()
	{
		Hearts( 0, Now );
		BackFromGame();
		// OK only opens the store page. The hearts arrive when the app is paused and resumed,
		// refilling to 5.
		Assert.Equal( "Having Fun?\nLike and Rate it \nplease.", Text( "textMsg" ) );
		Assert.Contains( "OpenURL: market://details?id=", Output( () => Click( "rootPopup/btnOk" ) ) );
		Assert.Equal( 0, HeartManager.Instance.CurrentCount );
		Engine.Pause( true );
		Engine.Pause( false );
		Assert.Equal( 5, HeartManager.Instance.CurrentCount );
		// A second return with no hearts shows no popup and a resume pays nothing, so the reward
		// is given once.
		Hearts( 0, Now );
		BackFromGame();
		Assert.Null( Find( "rootPopup" ) );
		Engine.Pause( false );
		Assert.Equal( 0, HeartManager.Instance.CurrentCount );
	}

	[Fact]
	public void OtherButtonsLoadTheirScenesOrOpenThePage()
	{
		foreach( string pair in new[] { "btnMail REQUEST", "btnShop SHOP", "btnCoinShop SHOP", "btnSetting SETTING" } )
		{
			string[] words = pair.Split( ' ' );
			Menu();
			// Each scene button sits in a popup that must be opened first, and opening it hides
			// its own open button.
			Click( "btnAddButtonsPopupOpen" );
			Assert.Null( Find( "btnAddButtonsPopupOpen" ) );
			Click( words[0] );
			Assert.Equal( words[1], Engine.CurrentScene );
		}
		Menu();
		Click( "btnAddButtonsPopupOpen" );
		// The Facebook button opens a page instead of a scene, and closing the popup restores the
		// open button.
		Assert.Contains( "OpenURL: https://www.facebook.com/pages/example-game", Output( () => Click( "btnFacebook" ) ) );
		Click( "btnAddButtonsPopupClose" );
		Assert.Null( Find( "addButtonsPopup" ) );
		Assert.NotNull( Find( "btnAddButtonsPopupOpen" ) );
	}

	[Fact]
	public void ResumeReloadsTheMenuUnlessAGameStartIsPending()
	{
		Menu();
		GameObject menu = Find( "Mainmenu" );
		// A pause and resume followed by one step rebuilds the menu object.
		Engine.Pause( true );
		Engine.Pause( false );
		Engine.Step();
		Assert.NotSame( menu, Find( "Mainmenu" ) );
		menu = Find( "Mainmenu" );
		// With a start pending, the resume keeps the same menu and the game still loads after the
		// 0.5 s delay.
		Click( "btnStart" );
		Engine.Pause( true );
		Engine.Pause( false );
		Engine.Step();
		Assert.Same( menu, Find( "Mainmenu" ) );
		Engine.Run( 0.5f );
		Assert.Equal( "MAINGAME", Engine.CurrentScene );
	}

	[Fact]
	public void MissionButtonOpensTheDailyMissionPopupUntilCleared()
	{
		// Signed in, the menu opens the daily mission popup by itself after a step, and btnMission
		// reopens it while the mission is unfinished.
		SignIn();
		Menu();
		Engine.Step();
		Click( "dailyMissionPopup/btnOk" );
		Assert.Null( Find( "dailyMissionPopup" ) );
		Click( "btnMission" );
		Assert.Equal( DailyMissionManager.Instance.TextDescription, Text( "dailyMissionPopup/textDescription" ) );
		Click( "dailyMissionPopup/btnOk" );
		DailyMissionManager manager = DailyMissionManager.Instance;
		// Setting the current count equal to the goal clears the mission, after which btnMission
		// opens nothing.
		manager.SetDailyMission( manager.MissionTypeIndex, manager.MissionStartTime, manager.GoalCount, manager.GoalCount );
		Click( "btnMission" );
		Assert.Null( Find( "dailyMissionPopup" ) );
	}
}
