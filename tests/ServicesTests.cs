// Save file, login and ranking, server backup, messages, invite, daily mission, purchases,
// push times.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// An empty subclass whose construction runs the GameTest reset.
	/// </summary>
	class NextRun : GameTest { }

	// The next run: the harness's reset of engine, singletons and stand-in servers, same data folder.
	void NewRun()
	{
		new NextRun();
		Environment.SetEnvironmentVariable( "GAME_DATA_DIR", DataDir );
	}

	static FlyingBoyFacebook Fb => FlyingBoyFacebook.Instance;
	static DailyMissionManager Mission => DailyMissionManager.Instance;
	static int Now => GameData.Instance.CurrentUTCTime;
	static int Coin => GameData.Instance.GetCoin();
	/// <summary>
	/// Reads the server record of the user whose username and password are both "100", the same
	/// pair ServerRecord creates.
	/// </summary>
	static Hashtable Server() => ParseClass.Authenticate( "100", "100" ).json;

	// The one save file (the game's only file in the persistent folder without a .json name).
	static string SaveFile() => Directory.GetFiles( Application.persistentDataPath ).Single( f => !f.EndsWith( ".json" ) );

	/// <summary>
	/// The save is stored encrypted, so it is decrypted into JSON text before MiniJSON parses it
	/// into a dictionary.
	/// </summary>
	static Dictionary<string, object> ReadSave() =>
		(Dictionary<string, object>)MiniJSON.Json.Deserialize( ConvertUtility.DecryptTextFromMemory( File.ReadAllBytes( SaveFile() ) ) );

	/// <summary>
	/// Takes alternating keys and values, overwrites those keys in the decrypted save and writes it
	/// back encrypted, so the next run loads the edited values.
	/// </summary>
	static void EditSave( params object[] pairs )
	{
		Dictionary<string, object> save = ReadSave();
		for( int i = 0; i < pairs.Length; i += 2 ) save[(string)pairs[i]] = pairs[i + 1];
		File.WriteAllBytes( SaveFile(), ConvertUtility.EncryptTextToMemory( MiniJSON.Json.Serialize( save ) ) );
	}

	static void ServerRecord( int version, int coin )
	{
		// Creates the server record that Server() and login read, with the given save version and
		// coin.
		ParseInstance user = ParseClass.users.New();
		user.Set( "username", "100" );
		user.Set( "password", "100" );
		user.Set( "saveversion", version );
		user.Set( "coin", coin );
		user.Create();
	}

	[Fact]
	public void FirstRunStartsFullAndTheNextRunReadsTheEncryptedSave()
	{
		// Starting spends one heart, and the round's 77 coins join the starting 1000.
		Load( "MAINMENU" );
		Click( "btnStart" );
		GameData.Instance.EndGame( 6000 ); // the round's end: 77 coins and the week's best, saved
		// The key name never appears in the file's bytes because the save is encrypted.
		Assert.DoesNotContain( "coin", File.ReadAllText( SaveFile() ) );
		NewRun();
		Load( "MAINMENU" );
		Engine.Step();
		Assert.Equal( "1077", Text( "textCoin" ) );
		// Four hearts remain because the one spent at start has not yet returned.
		Assert.True( Active( "heartFull[3]" ) && !Active( "heartFull[4]" ) );
		Assert.Equal( 6000, GameData.Instance.HighScore );
	}

	[Fact]
	public void ABestSavedInAnEarlierWeekIsDropped()
	{
		GameData.Instance.EndGame( 6000 );
		// Moving savetime back 604800 s, one week, places the best in an earlier week: the coins
		// survive and only the best resets.
		EditSave( "savetime", Now - 604800 );
		NewRun();
		Assert.Equal( 1077, Coin );
		Assert.Equal( 0, GameData.Instance.HighScore );
	}

	[Fact]
	public void LoginFromTheMenuLoadsThePlayersSaveAndListsTheRanking()
	{
		SignIn();
		GameData.Instance.EndGame( 6000 ); // saved under the player's id
		NewRun();
		Load( "MAINMENU" );
		Engine.Step();
		// The round was saved under the player's id, so signed out the device's own save still
		// shows 1000.
		Assert.Equal( "1000", Text( "textCoin" ) ); // signed out: the device's save
		Click( "Mainmenu/btnLogin" );
		Engine.Step();
		Assert.Equal( "1077", Text( "textCoin" ) );
		// Login also pushes the loaded coins to the server.
		Assert.Equal( 1077, Convert.ToInt32( Server()["coin"] ) );
		Assert.False( Active( "Mainmenu/btnLogin" ) || Active( "panelNoLoginRank" ) );
		Assert.True( Active( "Mainmenu/btnInvite" ) && Active( "Mainmenu/btnMission" ) );
		// Rows are named 0001 to 0005 by the {0:0000} format, and only the third row, the
		// player's, shows spriteMy.
		string[] rows = { "1 Bob 30m", "2 Cho 18m", "3 Ann 12m", "4 Dan 8m", "5 Eve 0m" };
		for( int i = 0; i < rows.Length; ++i )
		{
			string row = string.Format( "{0:0000}/", i + 1 );
			Assert.Equal( rows[i], Text( row + "textOrder" ) + " " + Text( row + "textName" ) + " " + Text( row + "textScore" ) );
			Assert.Equal( i == 2, Active( row + "spriteMy" ) );
		}
	}

	[Fact]
	public void WithoutFacebookLoginFailsAndTheMenuShowsOwnBest()
	{
		// Without Facebook the login fails, so the menu keeps its login button and shows a single
		// row with the own best under the game's name.
		GameData.Instance.EndGame( 6000 );
		Load( "MAINMENU" );
		Click( "Mainmenu/btnLogin" );
		Engine.Step();
		Assert.False( Fb.IsSessionValid() || Active( "Mainmenu/btnInvite" ) || Active( "Mainmenu/btnMission" ) || Active( "0001" ) );
		Assert.True( Active( "Mainmenu/btnLogin" ) && Active( "rankOneObject/spriteMy" ) );
		Assert.Equal( "FLYING BOY 6000m", Text( "rankOneObject/textName" ) + " " + Text( "rankOneObject/textScore" ) );
	}

	[Fact]
	public void RankingPutsTheBestFirstAndThePlayerBehindATie()
	{
		// Before login the default id "me" is the player and no friends are listed.
		Assert.True( Fb.IsMe( "me" ) );
		Assert.Empty( Fb.GetFriendList() );
		File.WriteAllText( FB.DataPath, "{\"me\":{\"id\":\"1\",\"name\":\"A\",\"score\":20},\"friends\":[{\"id\":\"2\",\"name\":\"B\",\"score\":20},{\"id\":\"3\",\"name\":\"C\",\"score\":25}]}" );
		Fb.Login();
		// Order is by score, highest first, and the player's 20 ties a friend's 20 and is placed
		// after it.
		Assert.Equal( "C B A", string.Join( " ", Fb.GetFriendList().Select( f => f.name ) ) );
		// GetRank gives 3 for the player, 1 for the top friend and int.MaxValue for an unknown id.
		Assert.Equal( new[] { 3, 1, int.MaxValue }, new[] { Fb.GetRank( "me" ), Fb.GetRank( "3" ), Fb.GetRank( "9" ) } );
		Fb.UploadFacebookScore( 21 );
		Fb.UploadFacebookScore( 5 ); // a lower round keeps the best
		NewRun(); // the posted best stays on the server
		Fb.Login();
		// After the reload the stored best of 21 ranks above 20 and below 25, so 2, and the
		// player's id is now "1".
		Assert.Equal( 2, Fb.GetRank( "1" ) );
		Assert.True( Fb.IsMe( "1" ) && !Fb.IsMe( "2" ) );
	}

	[Fact]
	public void ANewPlayerIsSignedUpAndUpdatesReachTheServer()
	{
		SignIn();
		// A first login creates the server record from the local save's 1000 coins.
		Assert.Equal( 1000, Convert.ToInt32( Server()["coin"] ) );
		GameData.Instance.EndGame( 6000 );
		// The upload sends coin, score and save version.
		ParseApi.Instance.UpdateServerData();
		Hashtable server = Server();
		Assert.Equal( new[] { 1077, 6000, GameData.Instance.SaveVersion }, new[] { "coin", "score", "saveversion" }.Select( k => Convert.ToInt32( server[k] ) ) );
	}

	[Fact]
	public void AtLoginTheHigherSaveVersionWins()
	{
		// Version 50 beats the new local save, so its 7777 coins replace the local ones.
		ServerRecord( 50, 7777 ); // ahead: replaces the local data
		SignIn();
		Assert.Equal( 7777, Convert.ToInt32( ReadSave()["coin"] ) );
		// The round raises the local version past the server's, and 7777 + 77 = 7854 is pushed at
		// the next login.
		GameData.Instance.EndGame( 6000 ); // not uploaded: the server falls behind
		NewRun();
		SignIn(); // behind: overwritten by the local data
		Assert.Equal( 7854, Coin );
		Assert.Equal( 7854, Convert.ToInt32( Server()["coin"] ) );
		// Removing both folders leaves no local save, so the login takes the server's 7854.
		Directory.Delete( Application.persistentDataPath, true ); // a second device
		Directory.Delete( Application.temporaryCachePath, true );
		NewRun();
		SignIn();
		Assert.Equal( 7854, Coin );
	}

	[Fact]
	public void MailListsClothGiftsAndAcceptingOneAddsAHeart()
	{
		// Without a session the mailbox is empty.
		Load( "REQUEST" );
		Assert.True( Active( "spriteNoMessage" ) );
		SignIn();
		Load( "MAINMENU" );
		Engine.Step();
		Assert.Equal( "2", Text( "textRequestNumber" ) );
		Click( "btnMail" );
		Assert.False( Active( "spriteNoMessage" ) );
		MessageOneObject[] rows = Engine.Objects.Select( go => go.GetComponent<MessageOneObject>() ).Where( m => m != null && m.transform.parent.name == "uiGrid" ).ToArray();
		Assert.Equal( "Bob Dan", string.Join( " ", rows.Select( r => r.textName.text ) ) );
		// Background sprites alternate by row: the first row uses spriteBack1 and the second
		// spriteBack2.
		Assert.Equal( "10 01", string.Join( " ", rows.Select( r => ( r.spriteBack1.activeSelf ? "1" : "0" ) + ( r.spriteBack2.activeSelf ? "1" : "0" ) ) ) );
		// Accepting hides the row and adds a heart even above the cap, 5 to 6. After OK and a step
		// the badge counts one gift left.
		Click( "btnAccept" ); // the latest row: Dan's
		Assert.False( rows[1].gameObject.activeSelf );
		Assert.Equal( 6, HeartManager.Instance.CurrentCount );
		Click( "btnOk" );
		Engine.Step();
		Assert.Equal( "1", Text( "textRequestNumber" ) );
		NewRun(); // the accepted gift stays gone
		Fb.Login();
		Assert.Equal( "Bob", Fb.GetRequestList().Single().friendName );
	}

	[Fact]
	public void InvitePaysOncePerPeriod()
	{
		SignIn();
		Load( "MAINMENU" );
		Click( "Mainmenu/btnInvite" );
		Click( "Mainmenu/btnInvite" );
		// Each click sends a request, but only the first in a period pays 300, taking 1000 to
		// 1300.
		Assert.Equal( 2, FB.SentRequests.Count );
		Assert.Equal( 1300, Coin );
		NewRun(); // the invite time is saved
		SignIn();
		Fb.InviteFriend();
		Assert.Equal( 1300, Coin );
		// 86401 s is one day and one second, past the period, so the next invite pays 300 again.
		EditSave( "inviterequesttime", Now - 86401 ); // a period later
		NewRun();
		SignIn();
		Fb.InviteFriend();
		Assert.Equal( 1600, Coin );
	}

	[Fact]
	public void MenuCreatesTheDailyMissionAndShowsItOnce()
	{
		Load( "MAINMENU" );
		Assert.Empty( Mission.TextDescription ); // none without a session
		SignIn();
		Load( "MAINMENU" );
		// 0.04 s of play lets the menu create the mission and open its popup, showing progress
		// from 0, the goal and a 500 coin reward.
		Engine.Run( 0.04f );
		Assert.NotEmpty( Mission.TextDescription );
		Assert.Equal( Mission.TextDescription + " 0/" + Mission.GoalCount + " 500", Text( "dailyMissionPopup/textDescription" ) + " " + Text( "textCurrent" ) + " " + Text( "textRewardCoin" ) );
		Dictionary<string, object> save = ReadSave(); // the mission is saved with the session
		// The fields are stored as long values under keys made of dailymission plus each field
		// name.
		Assert.Equal( new long[] { Mission.MissionTypeIndex, Mission.MissionStartTime, 0, Mission.GoalCount },
			new[] { "index", "starttime", "currentcount", "goalcount" }.Select( k => (long)save["dailymission" + k] ) );
		// A second load does not show the popup again.
		Load( "MAINMENU" );
		Engine.Run( 0.04f );
		Assert.False( Active( "dailyMissionPopup" ) );
	}

	[Fact]
	public void ASavedMissionCountsItsKindOnlyAndPaysOnce()
	{
		Mission.SetDailyMission( 0, Now, 0, 200 ); // coins; signed out nothing counts
		Mission.AddCoin( 100 );
		SignIn();
		// A start 3690 s ago leaves 86400 − 3690 = 82710 s, or 22 h 58.5 min, shown as 22:58, with
		// 30 of 200 coins counted.
		EditSave( "dailymissionindex", 0, "dailymissionstarttime", Now - 3690, "dailymissioncurrentcount", 30, "dailymissiongoalcount", 200 );
		NewRun();
		SignIn();
		Load( "MAINMENU" );
		Click( "btnMission" );
		Assert.Equal( "30/200 22:58", Text( "textCurrent" ) + " " + Text( "textLeftTimeHour" ) + ":" + Text( "textLeftTimeMin" ) );
		int coin = Coin;
		// Other mission kinds add nothing to a coin mission.
		Mission.AddHighItem();
		Mission.AddHeight( 100f );
		Assert.Equal( 30, Mission.CurrentMissionCount );
		// Counts go 30, then 150, then 270 capped at 200 on the second round, which pays the
		// reward once. The third round adds coins only.
		for( int i = 0; i < 3; ++i ) GameData.Instance.EndGame( 12000 ); // 120 coins each; the second reaches the goal
		Assert.Equal( coin + 360 + ConfigData.DAILY_MISSION_REWARD_COIN, Coin );
		Assert.Equal( 200, Mission.CurrentMissionCount );
		// A start time a full day back ends the mission, so coins no longer count, and the menu
		// makes a new one starting now.
		EditSave( "dailymissionstarttime", Now - 86400, "dailymissioncurrentcount", 0 ); // the day is over
		NewRun();
		SignIn();
		Mission.AddCoin( 100 );
		Assert.Equal( 0, Mission.CurrentMissionCount );
		Load( "MAINMENU" );
		Assert.InRange( Mission.MissionStartTime, Now - 5, Now );
	}

	[Fact]
	public void PurchasesPayOnlyWhenTheStoreHasBeenPaid()
	{
		SignIn();
		PurchaseManager shop = PurchaseManager.Instance;
		Assert.Equal( 8, shop.GetProductList().Count );
		List<bool> answers = new List<bool>();
		string cloth = shop.GetProductId( PurchaseManager.EType.Cloth, 10 );
		// Purchase returns true once the request goes out, but without testPaysPurchases the
		// callback reports unpaid and hearts stay at 5.
		Assert.True( shop.Purchase( cloth, ( paid, p ) => answers.Add( paid ) ) );
		Assert.Equal( 5, HeartManager.Instance.CurrentCount );
		GoogleIAB.testPaysPurchases = true;
		shop.Purchase( cloth, ( paid, p ) => answers.Add( paid ) );
		// Once paid, 10 cloth raise hearts from 5 to 15 and reach the server, and 2000 coins take
		// 1000 to 3000.
		Assert.Equal( 15, Convert.ToInt32( Server()["heart"] ) );
		shop.Purchase( shop.GetProductId( PurchaseManager.EType.Coin, 2000 ), ( paid, p ) => answers.Add( paid ) );
		Assert.Equal( new[] { false, true, true }, answers );
		// Both the local save and the server hold the new values.
		Assert.Equal( new[] { 15, 3000 }, new[] { "heart", "coin" }.Select( k => Convert.ToInt32( ReadSave()[k] ) ) );
		Assert.Equal( new[] { 15, 3000 }, new[] { "heart", "coin" }.Select( k => Convert.ToInt32( Server()[k] ) ) );
	}

	[Fact]
	public void PauseWithASessionPrintsTheThreeNotificationTimes()
	{
		Load( "Logo" );
		// 1.1 s lets the logo scene move on, and signed out no push times print on pause.
		Engine.Run( 1.1f );
		Assert.DoesNotContain( "Push Time", Output( () => Engine.Pause( true ) ) );
		WithFacebook();
		Click( "Mainmenu/btnLogin" );
		Assert.NotNull( Find( "0001" ) ); // the menu stays once the logo has moved on
		// Spending a heart from 5 puts the full-energy time one refill, about 600 s, ahead, and
		// the window allows for rounding and test time.
		HeartManager.Instance.TryPlay();
		string printed = Output( () => Engine.Pause( true ) );
		Assert.Contains( "Tournament End Push Time : ", printed );
		// The one-day warning is printed only when more than 86400 s of the tournament are left.
		Assert.Equal( GameData.Instance.TournamentLeftTime > 86400, printed.Contains( "Tournament End Before One Day Push Time : " ) );
		// 24 is the length of the "Energy Full Push Time : " prefix.
		string full = printed.Split( '\n' ).Single( l => l.StartsWith( "Energy Full Push Time : " ) ).Substring( 24 ).Trim();
		Assert.InRange( DateTime.Parse( full ), DateTime.Now.AddSeconds( 595 ), DateTime.Now.AddSeconds( 601 ) );
		NewRun(); // push notification turned off in the saved setting
		SavedSetting( true, true, false );
		SignIn();
		Load( "Logo" );
		// With push turned off, no time is printed even with a session.
		Assert.DoesNotContain( "Push Time", Output( () => Engine.Pause( true ) ) );
	}
}
