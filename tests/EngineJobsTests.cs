using System.IO;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
	private static AudioSource[] Sources()
	{
		// The music source comes first, then the six effect sources.
		return AudioManager.Instance.GetComponents<AudioSource>();
	}

	[Fact]
	public void MusicPlaysOnceAndStops()
	{
		AudioManager audio = AudioManager.Instance;
		audio.PlayBG( AudioManager.EBGA.MAINMENU );
		// The same music source object is checked throughout: asking again for MAINMENU after 0.5
		// s leaves it playing at 1.1 s, and switching to MAINGAME swaps its clip in place.
		AudioSource bg = Sources()[0];
		Assert.True( bg.isPlaying );
		Assert.Same( audio.audioClipMainmenuBG, bg.clip );
		Engine.Run( 0.5f );
		audio.PlayBG( AudioManager.EBGA.MAINMENU );
		Engine.Run( 0.6f );
		Assert.True( bg.isPlaying );
		audio.PlayBG( AudioManager.EBGA.MAINGAME );
		Assert.Same( audio.audioClipMaingameBG, bg.clip );
		audio.StopBG();
		Assert.False( bg.isPlaying );
	}

	[Fact]
	public void SixEffectsAtOnceAndTheSeventhIsDropped()
	{
		AudioManager audio = AudioManager.Instance;
		// Seven requests go to six effect sources: PLAY takes the first effect source, five
		// ITEMEAT copies fill the rest, and the sixth ITEMEAT is not played, so exactly five
		// sources hold audioClipItemEat.
		audio.PlayEffect( AudioManager.EEffect.PLAY );
		Assert.Same( audio.audioClipPlayButton, Sources()[1].clip );
		for( int i = 0; i < 6; ++i ) audio.PlayEffect( AudioManager.EEffect.ITEMEAT );
		Assert.All( Sources(), s => Assert.True( s == Sources()[0] || s.isPlaying ) );
		Assert.Equal( 5, System.Array.FindAll( Sources(), s => s.clip == audio.audioClipItemEat ).Length );
	}

	[Fact]
	public void ChangeRankLoopsUntilStopped()
	{
		AudioManager audio = AudioManager.Instance;
		audio.PlayEffect( AudioManager.EEffect.CHANGERANK );
		// CHANGERANK lands on the first effect source with loop set, so it is still playing after
		// 3 s, and StopEffect stops it at once.
		Engine.Run( 3f );
		AudioSource src = Sources()[1];
		Assert.True( src.isPlaying && src.loop );
		audio.StopEffect( AudioManager.EEffect.CHANGERANK );
		Assert.False( src.isPlaying );

		// Played twice before the stop: one stop ends both copies.
		audio.PlayEffect( AudioManager.EEffect.CHANGERANK );
		audio.PlayEffect( AudioManager.EEffect.CHANGERANK );
		audio.StopEffect( AudioManager.EEffect.CHANGERANK );
		Assert.DoesNotContain( Sources(), s => s.isPlaying );
	}

	[Fact]
	public void SettingsSilenceMusicAndEffects()
	{
		// The three flags go straight to GameTest's SavedSetting; with this combination neither
		// PlayBG nor PlayEffect may start any source.
		SavedSetting( false, false, true );
		AudioManager.Instance.PlayBG( AudioManager.EBGA.MAINMENU );
		AudioManager.Instance.PlayEffect( AudioManager.EEffect.WARNING );
		Assert.All( Sources(), s => Assert.False( s.isPlaying ) );
	}
}

public class SettingTests : GameTest
{
	[Fact]
	public void ControlModeIsSavedAndReadBackByTheNextRun()
	{
		// A fresh setting shows the control tutorial, choosing TILT keeps it shown, and only TOUCH
		// turns it off.
		Assert.True( SettingData.Instance.IsShowControlTypeTutorial );
		SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TILT;
		Assert.True( SettingData.Instance.IsShowControlTypeTutorial );
		SettingData.Instance.CurrentControlMode = ConfigData.EControlType.TOUCH;
		Assert.False( SettingData.Instance.IsShowControlTypeTutorial );
		SettingData.Instance.SaveFile();

		// Clearing the private static m_instance drops the cached object, so the next Instance
		// read builds a new one and the asserts below see what SaveFile wrote.
		typeof( SettingData ).GetField( "m_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic ).SetValue( null, null );
		Assert.Equal( ConfigData.EControlType.TOUCH, SettingData.Instance.CurrentControlMode );
		Assert.False( SettingData.Instance.IsShowControlTypeTutorial );
		Assert.True( SettingData.Instance.IsPushNotification );
	}
}

public class CameraTests : GameTest
{
	private static Camera MakeCamera( CameraResolution.CameraOption option, bool viewport )
	{
		GameObject go = Engine.NewAsset( "camera" );
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 480f;
		go.AddComponent<CameraResolution>().cameraOption = option;
		if( viewport ) go.AddComponent<UIViewport>();
		// Awaken runs only after orthographicSize, cameraOption and the optional viewport are set,
		// and one Step follows before the test reads the camera.
		Engine.Awaken( go );
		Engine.Step();
		return camera;
	}

	[Fact]
	public void TallScreenGrowsTheViewAndUpKeepsTheTopEdge()
	{
		Screen.height = 1136;
		Camera camera = MakeCamera( CameraResolution.CameraOption.UP, false );
		// Worked numbers: 480 × 1136 / 960 = 568, so the view grows by 88; UP moves the camera to
		// y -88, which keeps the top edge at -88 + 568 = 480, where it was at size 480 and y 0.
		Assert.Equal( 480f * 1136f / 960f, camera.orthographicSize, 2 );
		Assert.Equal( -( 568f - 480f ), camera.transform.position.y, 2 );

		Camera centre = MakeCamera( CameraResolution.CameraOption.CENTER, false );
		Assert.Equal( 0f, centre.transform.position.y );

		UIViewport viewport = MakeCamera( CameraResolution.CameraOption.UP, true ).GetComponent<UIViewport>();
		// The viewport's fullSize is the same ratio, 1136 / 960 ≈ 1.183.
		Assert.Equal( 1136f / 960f, viewport.fullSize, 3 );
	}

	[Fact]
	public void DesignedScreenChangesNothing()
	{
		Camera camera = MakeCamera( CameraResolution.CameraOption.UP, false );
		Assert.Equal( 480f, camera.orthographicSize );
	}
}

public class OtherVersionTests : GameTest
{
	[Fact]
	public void OtherVersionClassesStillWork()
	{
		GameObject go = Engine.NewAsset( "common" );
		CommonData common = go.AddComponent<CommonData>();
		ScriptObject script = go.AddComponent<ScriptObject>();
		script.colors = new Color[] { Color.red, Color.blue };
		script.sizes = new float[] { 2f };
		Engine.Awaken( go );

		common.AddScore();
		common.Height = 12.5f;
		common.Height = 8f;
		// One AddScore gives 10; setting Height to 8 after 12.5 leaves 12.5, so Height keeps the
		// highest value until Reset sets it to 0.
		Assert.Equal( 10, common.Score );
		Assert.Equal( 12.5f, common.Height );
		common.Reset();
		Assert.Equal( 0f, common.Height );

		Color color;
		int index;
		// GetColor returns an entry of colors together with its index, and a one-entry sizes array
		// makes GetSize return that entry.
		ScriptObject.Instance.GetColor( out color, out index );
		Assert.Equal( script.colors[index], color );
		Assert.Equal( 2f, script.GetSize() );

		TransformGameObject hidden = new TransformGameObject( new GameObject( "hidden" ) );
		hidden.Hide();
		Assert.Equal( GPDEFINES.HIDE_POSITION, hidden.transform.position );
	}
}
