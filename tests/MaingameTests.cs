// The main game through its scene as the host builds it: frames, tilt, touches and clicks.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MaingameTests : GameTest
{
	static MainCharacter Hero { get { return Get<MainCharacter>(); } }
	static Maingame Game { get { return Get<Maingame>(); } }
	static AudioManager Audio { get { return AudioManager.Instance; } }
	static GameData Data { get { return GameData.Instance; } }
	static Vector3 At { get { return Hero.transform.position; } }
	static float Y( Component c ) { return c.transform.position.y; }
	/// <summary>
	/// Objects are parked far back on z; anything below -100 counts as hidden, which is how spent
	/// items and unused rank pins are told apart from shown ones.
	/// </summary>
	static bool Hidden( Component c ) { return c.transform.position.z < -100f; }
	/// <summary>
	/// GetComponentsInChildren without includeInactive skips objects that are inactive in the
	/// hierarchy, so these lists hold only active objects, in child order; Items[k] below is the
	/// k-th such child, not itemIndex k.
	/// </summary>
	static BlockObject[] Blocks { get { return Get<BlocksManager>().GetComponentsInChildren<BlockObject>(); } }
	static ItemObject[] Items { get { return Get<ItemsManager>().GetComponentsInChildren<ItemObject>(); } }
	static bool Anim( GameObject go, string state ) { return go.animation.IsPlaying( state ); }
	static string Clip { get { return Hero.animationCharacter.clipNames[Hero.animationCharacter.clipId]; } }
	static string[] Texts( params string[] paths ) { return paths.Select( Text ).ToArray(); }
	static void Tilt( float x ) { Input.acceleration = new Vector3( x, 0f, 0f ); }
	/// <summary>
	/// Moves the pointer to (x, 480), sets or releases the button, and runs exactly one frame.
	/// </summary>
	static void Touch( float x, bool down ) { Input.mousePosition = new Vector3( x, 480f, 0f ); Input.SetMouseButton( down ); Engine.Step(); }

	// Loads the game and runs the ready-go: the hero has just jumped from the start.
	void Play() { Load( "MAINGAME" ); Engine.Run( ConfigData.READYGO_TIME + 0.04f ); }

	// Frames until done or the round's end; steering 1 tilts toward the highest block under the hero, -1 away.
	static void Until( Func<bool> done, int steer = 0 )
	{
		// Stops after 5000 frames, when done holds, or when the round ends, so Until(() => false,
		// -1) plays the round out by steering off the blocks.
		for( int i = 0; i < 5000 && !done() && !Game.IsEndGame; ++i )
		{
			// below is the highest active block whose top (y + 0.5) is under the hero. With steer
			// 1 the target is its x. With -1, a block within 25 in x gives a target 50 past it
			// toward x 0 (block at 30 → -20); otherwise the target is the hero's own x, which
			// means no tilt. Tilt is the gap over 25, clamped: hero at 40, target -20 → -2.4 → -1.
			BlockObject below = Blocks.Where( b => Y( b ) + 0.5f < At.y ).OrderBy( b => -Y( b ) ).FirstOrDefault();
			float x = below == null ? At.x : below.transform.position.x;
			if( steer < 0 ) x = Mathf.Abs( x - At.x ) < 25f ? x - Math.Sign( x ) * 50f : At.x;
			if( steer != 0 ) Tilt( Mathf.Clamp( ( x - At.x ) / 25f, -1f, 1f ) );
			Engine.Step();
		}
	}

	[Fact]
	public void ReadyGoThenTheHeroLandsOnABlockOnlyFalling()
	{
		Load( "MAINGAME" );
		Engine.Run( ConfigData.READYGO_TIME - 0.1f );
		// Just before the ready-go ends, its banner is still up, the game music plays and the hero
		// is at height 0.
		Assert.True( Active( "readyGo" ) && Playing( Audio.audioClipMaingameBG ) && At.y == 0f );
		Engine.Run( 0.14f );
		Assert.True( !Active( "readyGo" ) && At.y > 0f );
		// Steered under the block at 8: rising through it no bounce; falling, it lands on its top (8.5).
		BlockObject block = Blocks.First( b => Y( b ) == 8f );
		Hero.transform.position = new Vector3( block.transform.position.x, At.y, -1f );
		Engine.Run( 1.3f );
		// A peak between 9 and 10 after 1.3 s means the hero rose past the block's top at 8.5
		// without a bounce, and the block has not played BlockJump.
		Assert.True( Hero.MaxHeight > 9f && Hero.MaxHeight < 10f && !Anim( block.gameObject, "BlockJump" ) );
		Engine.Run( 0.8f );
		// Falling, the hero lands: the block plays BlockJump, with the rainbow jump sound for
		// BlockIndex 2 and the default one otherwise.
		Assert.True( Anim( block.gameObject, "BlockJump" ) && Playing( block.BlockIndex == 2 ? Audio.audioClipJumpRainbow : Audio.audioClipJumpDefault ) );
		Engine.Run( 2f );
		float power = ConfigData.GetJumpPower( block.BlockIndex );
		// The bounce from the top at 8.5 rises about 10 × power²: with power 1 the peak must lie
		// between 18.4 and 18.5.
		Assert.InRange( Hero.MaxHeight, 8.5f + 9.9f * power * power, 8.5f + 10f * power * power );
	}

	[Fact]
	public void SteeringCameraScoreTimeAndWarning()
	{
		Play();
		Tilt( 1f );
		Engine.Run( 0.2f );
		Assert.Equal( 130f, At.x );
		Tilt( 0f );
		SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TOUCH;
		// In TOUCH mode, a held drag from 320 to 160 moves the hero to 120, while a fresh press at
		// 640 after a release leaves it there on that frame.
		Touch( 320f, true );
		Touch( 160f, true );
		Assert.Equal( 120f, At.x, 3 );
		Touch( 160f, false );
		Touch( 640f, true );
		Assert.Equal( 120f, At.x, 3 );
		Touch( 640f, false );
		SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TILT;

		Until( () => Game.Score > 5, 1 );
		// The camera has followed the climb above 40 but stays at x 0.
		Assert.True( Y( Hero.gameCamera ) > 40f && Hero.gameCamera.transform.position.x == 0f );
		// The label shows whole metres, MaxHeight / 10 truncated: a MaxHeight of 57.3 reads 5m.
		Assert.Equal( (int)Hero.MaxHeight / 10 + "m", Text( "scoreLabel" ) );
		GameObject warning = Get<WarningUI>().gameObject;
		// At 6 s left there is no warning yet; the animation and its sound start one frame after
		// the count reaches 5.
		Until( () => Game.RemainTime == 6, 1 );
		Assert.True( Text( "textTime" ) == "6" && !Anim( warning, "Warning" ) && !Playing( Audio.audioClipWarning ) );
		Until( () => Game.RemainTime == 5, 1 );
		Engine.Step();
		Assert.True( Text( "textTime" ) == "5" && Anim( warning, "Warning" ) && Playing( Audio.audioClipWarning ) );
	}

	[Fact]
	public void AngelLineHoldsUntilItsScoreThenAFallEndsTheRound()
	{
		Play();
		GameObject angel = Get<AngelLineEffector>().gameObject;
		// With no steering for 8 s the round goes on and the hero stays below 10 while the angel
		// line's collider is enabled.
		Engine.Run( 8f );
		Assert.True( !Game.IsEndGame && Hero.MaxHeight < 10f && angel.collider.enabled );
		// Once the score passes ANGELLINE_END_SCORE, the next frame plays AngelBlock and disables
		// the collider, so a fall is no longer caught.
		Until( () => Game.Score > ConfigData.ANGELLINE_END_SCORE, 1 );
		Engine.Step();
		Assert.True( Anim( angel, "AngelBlock" ) && !angel.collider.enabled );
		// Steering off the blocks ends in IsGameOver with the hero more than 0.2 of the view below
		// the camera; on the next frame the round ends with time left and panelResult shown.
		Until( () => Hero.IsGameOver, -1 );
		Assert.True( Hero.gameCamera.WorldToViewportPoint( At ).y < -0.2f );
		Engine.Step();
		Assert.True( Game.IsEndGame && Game.RemainTime > 0 && Active( "panelResult" ) );
	}

	[Fact]
	public void BlocksBringItemsByHeightAndTheHeroTakesThem()
	{
		Play();
		Func<ItemObject[]> shown = () => Items.Where( i => !Hidden( i ) ).OrderBy( Y ).ToArray();
		// At the start three items show at 23, 48 and 73, 25 apart; the lowest has itemIndex 4,
		// and taking it starts speed mode with a Red clip and the item-eat sound.
		Assert.Equal( new[] { 23f, 48f, 73f }, shown().Select( Y ) );
		ItemObject first = shown()[0];
		Until( () => Hidden( first ), 1 );
		Assert.True( Playing( Audio.audioClipItemEat ) && first.itemIndex == 4 && Hero.IsSpeedMode && Clip.StartsWith( "Red" ) );
		Until( () => Game.Score > 12, 1 );
		ItemObject[] now = shown();
		// After the climb past 12, the highest shown item is above 100 and every gap between
		// neighbours exceeds ITEM_DURATION_HEIGHT.
		Assert.True( Y( now.Last() ) > 100f && now.Skip( 1 ).Select( ( i, k ) => Y( i ) - Y( now[k] ) ).All( d => d > ConfigData.ITEM_DURATION_HEIGHT ) );
	}

	[Fact]
	public void EachItemDoesItsWork()
	{
		SignIn();
		DailyMissionManager.Instance.SetDailyMission( 1, Data.CurrentUTCTime, 0, 3 );
		Play();
		ItemsManager items = Get<ItemsManager>();
		int remain = Game.RemainTime;
		// PlayItem applies an item directly: Items[0] and Items[7] together add 8 s and count once
		// toward the daily mission set above.
		items.PlayItem( Items[0] );
		items.PlayItem( Items[7] );
		Assert.True( Game.RemainTime == remain + 8 && DailyMissionManager.Instance.CurrentMissionCount == 1 );

		// Items[4] lifts the hero above 7 within 0.5 s; after SPEED_ITEM_TIME more, speed mode and
		// the Red clip are gone.
		items.PlayItem( Items[4] );
		Engine.Run( 0.5f );
		Assert.True( At.y > 7f );
		Engine.Run( ConfigData.SPEED_ITEM_TIME );
		Assert.False( Hero.IsSpeedMode || Clip.StartsWith( "Red" ) );
		// Items[5] gives the hero a Blue clip on the next frame and a peak above 15 within 4 s.
		items.PlayItem( Items[5] );
		Tilt( 1f ); // no block under x 130 within reach: the next bounce is off the angel line
		Engine.Step();
		Assert.StartsWith( "Blue", Clip );
		Engine.Run( 4f );
		Assert.True( Hero.MaxHeight > 15f );

		// After Items[6], this first child of RainObject moves each frame while the rain sound
		// plays, and 12.5 s later it stands still.
		Transform drop = Get<RainObject>().transform.GetChild( 0 );
		items.PlayItem( Items[6] );
		Engine.Run( 0.5f );
		Vector3 was = drop.position;
		Engine.Step();
		Assert.True( Playing( Audio.audioClipRain ) && drop.position != was );
		Engine.Run( 12f );
		was = drop.position;
		Engine.Step();
		Assert.Equal( was, drop.position );

		Until( () => Game.Score > 3, 1 );
		// Items[2] turns every block into BlockIndex 2; once fixed block mode ends, mixed indices
		// return, new blocks appear above the old top, and the round is still on.
		items.PlayItem( Items[2] );
		Assert.All( Blocks, b => Assert.Equal( 2, b.BlockIndex ) );
		float top = Blocks.Max( Y );
		Until( () => !Get<BlocksManager>().IsFixedBlockMode, 1 );
		Assert.True( Blocks.Select( b => b.BlockIndex ).Distinct().Count() > 1 && Blocks.Max( Y ) > top && !Game.IsEndGame );
	}

	[Fact]
	public void ItemChancesAndNoGreen()
	{
		foreach( bool noGreen in new[] { false, true } )
		{
			// Each pass, without and then with the no-green effector, fills 3000 item slots 21
			// apart from 73 upward, with two NextBlock calls each, and tallies the itemIndex of
			// the item placed exactly at each slot.
			Data.SetGameEffector( false, false, noGreen );
			Load( "MAINGAME" );
			Engine.Step();
			int[] count = new int[8];
			ItemsManager items = Get<ItemsManager>();
			for( int i = 1; i <= 3000; ++i )
			{
				Vector3 at = new Vector3( 0f, 73f + 21f * i, 0f );
				items.NextBlock( at - Vector3.up );
				items.NextBlock( at );
				count[Items.Single( item => item.Position == at ).itemIndex]++;
			}
			// Index 6 comes once per 150 of height: (73 + 21 × 3000) / 150 = 63073 / 150 = 420 in
			// integer division.
			Assert.Equal( ( 73 + 21 * 3000 ) / 150, count[6] );
			// The other 2580 slots are drawn: index 7 gets 4–6% (103–155) and index 0 gets 13–17%
			// (335–439); indices 2–5, with index 1 unless no-green removes it, each get 0.68–0.92
			// of an equal share (351–475 of five, 439–593 of four).
			int picked = 3000 - count[6], listed = noGreen ? 4 : 5;
			Assert.InRange( count[7], picked * 0.04, picked * 0.06 );
			Assert.InRange( count[0], picked * 0.13, picked * 0.17 );
			Assert.All( new[] { 2, 3, 4, 5 }, k => Assert.InRange( count[k], picked * 0.68 / listed, picked * 0.92 / listed ) );
			Assert.Equal( noGreen, count[1] == 0 );
			// Across fifty block resets, no block has BlockIndex 1 with no-green, and at least one
			// does without it.
			for( int i = 0; i < 50; ++i ) Get<BlocksManager>().Reset();
			Assert.Equal( noGreen, Blocks.All( b => b.BlockIndex != 1 ) );
		}
	}

	[Fact]
	public void BoughtBoostsApplyAndAreSpent()
	{
		Data.PurchaseCoin( 1000 );
		// Starting from 1000 coins, the final check shows the three effectors cost 500 together.
		Data.TryBoostEffector();
		Data.TryTimeEffector();
		Data.TryNoGreenEffector();
		Play();
		Assert.Equal( 69, Game.RemainTime ); // 70 s less a frame
		Assert.True( Active( "boostEffect" ) && Playing( Audio.audioClipBoost ) );
		Assert.DoesNotContain( Blocks, b => b.BlockIndex == 1 );
		// The boost carries the hero to between 155 and 160 by the time boostEffect turns off;
		// playing the round out then spends all three effectors and adds the game coins for
		// LastMaingameScore.
		Until( () => !Active( "boostEffect" ) );
		Assert.InRange( At.y, 155f, 160f );
		Until( () => false, -1 );
		Assert.False( Data.IsBoostEffector || Data.IsTimeEffector || Data.IsNoGreenEffector );
		Assert.Equal( 500 + Data.GetGameCoin( Data.LastMaingameScore ), Data.GetCoin() );
	}

	[Fact]
	public void NightFalls()
	{
		Play();
		UISprite night = Get<DaynightManager>().spriteNight;
		// The night sprite's alpha is 0 until DAYNIGHT_START_TIME, about 0.5 halfway through
		// DAYNIGHT_CHANGE_TIME, and 1 after it.
		Engine.Run( ConfigData.DAYNIGHT_START_TIME - 0.1f );
		Assert.Equal( 0f, night.color.a );
		Engine.Run( 0.1f + ConfigData.DAYNIGHT_CHANGE_TIME / 2f );
		Assert.InRange( night.color.a, 0.45f, 0.55f );
		Engine.Run( ConfigData.DAYNIGHT_CHANGE_TIME / 2f + 0.1f );
		Assert.Equal( 1f, night.color.a );
	}

	[Fact]
	public void PauseHoldsTheClockAndExitLeavesNoResult()
	{
		// Starts non-zero so the exit at the end can show that leaving from pause resets it to 0.
		Data.LastMaingameScore = 5;
		Load( "MAINGAME" );
		Engine.Step();
		// A click in the first frame opens no pause panel; after 5 s the same click does.
		Click( "btnPause" );
		Assert.Null( Find( "panelPause" ) );
		Engine.Run( 5f );
		Click( "btnPause" );
		int remain = Game.RemainTime;
		Vector3 at = At;
		Engine.Run( 10f );
		// While paused for 10 s, neither the time label nor the hero's position changes.
		Assert.True( Active( "panelPause" ) && Text( "textTime" ) == remain.ToString() && At == at );
		Click( "chkTouch" );
		bool touch = SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TOUCH;
		Click( "chkTilt" );
		Assert.True( touch && SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TILT );
		Click( "btnResume" );
		Engine.Run( 1f );
		Assert.True( !Active( "panelPause" ) && Text( "textTime" ) == ( remain - 1 ).ToString() );
		Click( "btnPause" );
		Click( "btnExit" );
		// Exiting from pause goes straight to MAINMENU and reports no score.
		Assert.True( Engine.CurrentScene == "MAINMENU" && Data.LastMaingameScore == 0 && Social.ReportedScores.Count == 0 );
	}

	[Fact]
	public void PassingAFriendShowsResultRankChangeAndWinners()
	{
		SignIn();
		Data.TryBoostEffector();
		Play();
		// The climb stops just past the rival at 18m and the round ends in a fall; the asserts
		// below need the final score to stay under the leader's 30m.
		Until( () => Game.Score > 18, 1 );
		Until( () => false, -1 );
		int score = Data.LastMaingameScore;
		Assert.True( score > 18 && Active( "spriteNewRecord" ) && Playing( Audio.audioClipNewRecord ) );
		Assert.Equal( new[] { score + "m", score + "m", Data.GetGameCoin( score ).ToString() }, Texts( "textResultScore", "textResultBest", "textResultCoin" ) );
		// The same score reaches Facebook.FB, Social.ReportedScores and the score field read back
		// through ParseClass.Authenticate.
		Assert.Equal( new[] { score, score, score }, new[] { Facebook.FB.Score, (int)Social.ReportedScores.Values.Single(), Convert.ToInt32( ParseClass.Authenticate( "100", "100" ).json["score"] ) } );
		Click( "btnResultShare" );
		Click( "btnResultOk" );
		// Closing the result opens the rank change with its sound, setting the player against the
		// rival at 18m; its OK stops the sound.
		Assert.True( !Active( "panelResult" ) && Playing( Audio.audioClipChangeRank ) );
		Assert.Equal( new[] { "Ann", score + "m", "Cho", "18m" }, Texts( "textMyName", "textMyScore", "textRivalName", "textRivalScore" ) );
		Click( "btnChangeRankShare" );
		Click( "btnChangeRankOk" );
		Assert.False( Playing( Audio.audioClipChangeRank ) );
		Assert.Equal( new[] { "Bob", "Ann", "Cho", "30m", score + "m", "18m" }, Enumerable.Range( 0, 6 ).Select( i => Text( ( i < 3 ? "textNames[" : "textScores[" ) + i % 3 + "]" ) ) );
		// The winners list the top three by score; the player's slot, the second, shows spriteMys
		// and the other two show spriteRivals.
		Assert.Equal( new[] { false, true, true, false, false, true }, Enumerable.Range( 0, 3 ).SelectMany( i => new[] { Active( "spriteMys[" + i + "]" ), Active( "spriteRivals[" + i + "]" ) } ) );
		UITexture[] photos = Game.panelWinners.texturePhotos;
		// The leader's photo is the picture for id 101, and the third slot shows the texture named
		// DefaultPhoto.
		Assert.True( photos[0].mainTexture == Facebook.FB.GetPicture( "101" ) && photos[2].mainTexture.name == "DefaultPhoto" );
		Click( "btnWinnersShare" );
		// The result, rank-change and winners shares make three posts in all.
		Assert.Equal( 3, Facebook.FB.Posts.Count );
		Click( "btnWinnersOk" );
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
	}

	[Fact]
	public void TimeUpWithTheSameRankGoesToTheMenu()
	{
		SignIn();
		Data.HighScore = 3;
		Play();
		Engine.Run( ConfigData.DEFAULT_GAMETIME );
		// Without steering the clock runs out: the round ends without game over, and the Facebook
		// score is still 12.
		Assert.True( Game.IsEndGame && !Hero.IsGameOver && Facebook.FB.Score == 12 );
		Assert.Equal( new[] { "0m", "3m", "0" }, Texts( "textResultScore", "textResultBest", "textResultCoin" ) );
		Assert.True( !Active( "spriteNewRecord" ) && Playing( Audio.audioClipResultStart ) );
		Click( "btnResultOk" );
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
		// Sample scores 0, 1, 6000 and 50000 give 0, 20, 77 and 120 coins.
		Assert.Equal( new[] { 0, 20, 77, 120 }, new[] { 0, 1, 6000, 50000 }.Select( Data.GetGameCoin ) );
	}

	[Fact]
	public void RankBarPinsScoresAndSlidesRivals()
	{
		Data.HighScore = 5;
		Load( "MAINGAME" );
		Engine.Step();
		// Not signed in, the first pin and the first rank bar slot both show the high score of 5m.
		Assert.True( Text( "pin0/textScore" ) == "5m" && Get<PanelRankBar>().rankBarObjects[0].textScore.text == "5m" );
		SignIn();
		Data.TryBoostEffector();
		Load( "MAINGAME" );
		Engine.Step();
		PanelRankBar bar = Get<PanelRankBar>();
		RankBarPinObject[] pins = bar.GetComponentsInChildren<RankBarPinObject>().Take( 4 ).ToArray();
		Assert.Equal( new[] { "30m", "18m", "12m", "8m" }, pins.Select( p => p.textScore.text ) );
		// The pin heights fit 10/3 per metre: 30m → 100, 18m → 60, 12m → 40, and the player's
		// marker sits at 30 when the score is 9; the 8m pin is hidden.
		Assert.Equal( new[] { 100f, 60f, 40f, -1f }, pins.Select( p => Hidden( p ) ? -1f : (float)Math.Round( Y( p ) ) ) );
		GameObject[] rivals = bar.rankBarObjects.Select( r => r.animationObject ).ToArray();
		Func<int, string> rival = i => bar.rankBarObjects[i].textScore.text;
		// Rivals pass through the bar's slots from the lowest: 8m enters first and is passed at 9
		// (RankBarOut and the win sound) as 12m enters the next slot, then at 13 slot 0 takes 18m
		// and the 18m pin hides.
		Assert.True( rival( 0 ) == "8m" && Anim( rivals[0], "RankBarIn" ) );
		Until( () => Game.Score == 9 );
		Engine.Step();
		Assert.True( Anim( rivals[0], "RankBarOut" ) && Playing( Audio.audioClipMaingameRankbarWin ) );
		Assert.True( rival( 1 ) == "12m" && Anim( rivals[1], "RankBarIn" ) );
		Assert.Equal( 30f, Y( bar.rankBarMyObject ), 3 );
		Until( () => Game.Score == 13 );
		Engine.Step();
		Assert.True( rival( 0 ) == "18m" && Anim( rivals[0], "RankBarIn" ) && Hidden( pins[1] ) );
	}

	[Fact]
	public void AudioMaingameJumps()
	{
		GameObject asset = Engine.NewAsset( "AudioMaingame" );
		AudioMaingame audio = asset.AddComponent<AudioMaingame>();
		audio.audioClipDefaultJump = Audio.audioClipJumpDefault;
		audio.audioClipRainbowJump = Audio.audioClipJumpRainbow;
		Engine.Awaken( asset );
		AudioSource jump = asset.GetComponents<AudioSource>()[1];
		for( int kind = 0; kind < 6; ++kind )
		{
			audio.PlayJump( kind );
			// PlayJump uses the second AudioSource; of kinds 0 to 5, only kind 2 plays the rainbow
			// clip and the rest play the default one.
			Assert.True( jump.isPlaying && jump.clip == ( kind == 2 ? audio.audioClipRainbowJump : audio.audioClipDefaultJump ) );
		}
	}
}
