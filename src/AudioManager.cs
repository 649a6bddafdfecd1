/*
 * Central sound player that survives scene loads, with one AudioSource for looping background
 * music and a pool of six for effects. Callers reach it through Instance, which instantiates the
 * AudioObject resource on first use. PlayBG and PlayEffect check the SettingData toggles first,
 * then map the enum to an inspector-assigned clip and play it. Effects take the first idle source
 * in the pool, so at most six can overlap and extra requests are dropped.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public enum EBGA
	{
		MAINMENU,		//メインメニュー
		MAINGAME,		//メインゲーム
	};

	public enum EEffect
	{
		PLAY,						//・play ボタン <- タイトル
		JUMP_DEFAULT,				//・ジャンプ（通常	
		JUMP_RAINBOW,				//・ジャンプ（虹色）
		RAIN,						//・雨
		BOOST,						//・加速
		LEVELUP,					//・レベルUP
		CHANGERANK,					//・順位変動
		MAINGAME_RANKBAR_WIN,		//順位でトップ（勝ち誇り）
		ITEMEAT,					//アイテム回収
		NEWRECORD,					//最高記録更新
		WARNING,					//タイムリミットが近い
		WINNERS,					//ゲーム終了
		RESULTESTART,				//・タイトル <- RESULT
		MAINGAME_MISSION_CLEARED,	//[メインゲーム] ミッションクリアー
		RESULT_MISSION_CLEARED,		//[リザルト] ミッションクリアー
	};

	public AudioClip audioClipMainmenuBG;
	public AudioClip audioClipMaingameBG;
	public AudioClip audioClipPlayButton;
	public AudioClip audioClipJumpDefault;
	public AudioClip audioClipJumpRainbow;
	public AudioClip audioClipRain;
	public AudioClip audioClipBoost;
	public AudioClip audioClipLevelUp;
	public AudioClip audioClipChangeRank;
	public AudioClip audioClipMaingameRankbarWin;	
	public AudioClip audioClipItemEat;
	public AudioClip audioClipNewRecord;
	public AudioClip audioClipWarning;
	public AudioClip audioClipWinners;
	public AudioClip audioClipResultStart;
	public AudioClip audioClipMaingameMissionCleared;
	public AudioClip audioClipResultMissionCleared;



	/// <summary>
	/// Awake overwrites this with whichever instance wakes, so a copy placed in a scene also
	/// becomes the instance.
	/// </summary>
	private static AudioManager m_instance = null;
	public static AudioManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				// Instantiating runs Awake on the new object, which already assigns m_instance;
				// GetComponent here returns that same component.
				GameObject obj = Instantiate( Resources.Load( "AudioObject" ) ) as GameObject;
				m_instance = obj.GetComponent< AudioManager >();
			}
			return m_instance;
		}

	}

	/// <summary>
	/// Guards Awake against a second run, because PlayBG may call it by hand before Unity does;
	/// running again would add another full set of AudioSources.
	/// </summary>
	private bool m_isAwake = false;
	void Awake()
	{
		if( m_isAwake ) return;

		DontDestroyOnLoad( this );

		m_instance = this;

		m_audioSourceBG = gameObject.AddComponent<AudioSource>();
		// Fills the six-slot pool, so the array size fixes how many effects can sound at once.
		for( int i = 0; i < m_audioSourceEffects.Length; ++i )
		{
			m_audioSourceEffects[ i ] = gameObject.AddComponent<AudioSource>();
		}

		m_audioSourceBG.playOnAwake = false;

		m_isAwake = true;
	}


	private AudioSource m_audioSourceBG = null;
	private AudioSource[] m_audioSourceEffects = new AudioSource[ 6 ];

	public void PlayBG( EBGA e )
	{
		// Lets PlayBG work even when it is called before this component's own Awake.
		if( !m_isAwake )
		{
			Awake();
		}

		//BG音を利用しない
		if( !SettingData.Instance.IsBackgroundMusic ) return;

		AudioClip clip = GetBGClip( e );

		//clipがnull
		if( clip == null ) return;

		//同じclip
		if( m_audioSourceBG.isPlaying && m_audioSourceBG.clip == clip ) return;

		m_audioSourceBG.clip = clip;
		m_audioSourceBG.loop = true;
		m_audioSourceBG.Play();

		Debug.Log( "PlayBG" );



	}

	public void StopBG()
	{
		m_audioSourceBG.Stop();

		Debug.Log( "StopBG" );
	}

	/// <summary>
	/// Effects with no clip assigned are skipped, and if all six sources are busy the request is
	/// silently dropped.
	/// </summary>
	public void PlayEffect( EEffect effect )
	{
		//エフェクト音を利用しない
		if( !SettingData.Instance.IsEffectSound ) return;


		AudioClip clip = GetAudioClipEffect( effect );

		if( clip != null )
		{
			AudioSource src = GetEmptyAudioSourceEffect();
			if( src == null ) return;
			// Loop is set on every play because pooled sources are reused across different
			// effects.
			src.loop = IsLoopEffect( effect );
			src.clip = clip;
			src.Play();

		}
	}

	public void StopEffect( EEffect effect )
	{
		// The source is found by clip, so every playing source with that clip stops, one after the
		// other. This is the only way to end a looping CHANGERANK.
		AudioSource src = GetAudioSourceEffect( effect );

		Debug.Log( "StopEffect : " + effect.ToString() );
		// Each pass stops one source, so the next search passes over it as no longer playing. For
		// example, with JUMP_DEFAULT on sources 0 and 3, pass one stops 0, pass two stops 3, and
		// the third search returns null.
		while( src != null )
		{
			Debug.Log( "srcFound" );
			src.Stop();
			src = GetAudioSourceEffect( effect );
		}
	}

	//Clipの取得
	private AudioClip GetBGClip( EBGA e )
	{
		AudioClip clip = null;

		switch( e )
		{
			case EBGA.MAINMENU:
                {
                    clip = audioClipMainmenuBG;
                }
				break;
			case EBGA.MAINGAME:
                {
                    clip = audioClipMaingameBG;
                }
				break;
		}
		return clip;
	}
	private AudioClip GetAudioClipEffect( EEffect effect )
	{
		AudioClip clip = null;
		switch( effect )
		{
			case EEffect.PLAY:						//・play ボタン <- タイトル
                {
                    clip = audioClipPlayButton;
                }
				break;
			case EEffect.JUMP_DEFAULT:				//・ジャンプ（通常
                {
                    clip = audioClipJumpDefault;
                }
				break;
			case EEffect.JUMP_RAINBOW:				//・ジャンプ（虹色
                {
                    clip = audioClipJumpRainbow;
                }
				break;
			case EEffect.RAIN:						//・雨
                {
                    clip = audioClipRain;
                }
				break;
			case EEffect.BOOST:						//・加速
                { 
                    clip = audioClipBoost;
                }
				break;
			case EEffect.LEVELUP:					//・レベルUP
                {
                    clip = audioClipLevelUp;
                }
				break;
			case EEffect.CHANGERANK:				//・順位変動
                {
                    clip = audioClipChangeRank;
                }
				break;
			case EEffect.MAINGAME_RANKBAR_WIN:		//順位でトップ
                {
                    clip = audioClipMaingameRankbarWin;
                }
				break;
			case EEffect.ITEMEAT:					//アイテム回収
                {
                    clip = audioClipItemEat;
                }
				break;
			case EEffect.NEWRECORD:					//最高記録更新
                {
                    clip = audioClipNewRecord;
                }
				break;
			case EEffect.WARNING:					//タイムリミットが近い
                {
                    clip = audioClipWarning;
                }
				break;
			case EEffect.WINNERS:					//ゲーム終了
                {
                    clip = audioClipWinners;
                }
				break;
			case EEffect.RESULTESTART:				//・タイトル <- RESULT
                {
                    clip = audioClipResultStart;
                }
				break;
			case EEffect.MAINGAME_MISSION_CLEARED:	
				clip = audioClipMaingameMissionCleared;
				break;

			case EEffect.RESULT_MISSION_CLEARED:	
				clip = audioClipResultMissionCleared;
				break;
		}

		return clip;
	}
	//ここのeffectはループする？
	private bool IsLoopEffect( EEffect effect )
	{
		bool isLoop = false;
		switch( effect )
		{
			case EEffect.CHANGERANK:
				isLoop = true;
				break;
			default:
				isLoop = false;
				break;
		}
		return isLoop;
	}

	//空のAudioSourceを取得する
	private AudioSource GetEmptyAudioSourceEffect()
	{
		// Scans in array order, so lower slots are reused first.
		foreach( var src in m_audioSourceEffects )
		{
			if( !src.isPlaying )
			{
				return src;
			}
		}

		return null;
	}

	//AudioSourceを取得する
	private AudioSource GetAudioSourceEffect( EEffect effect )
	{
		AudioClip clip = GetAudioClipEffect( effect );

		// A null clip returns at once, which ends StopEffect's loop before it starts.
		if( clip == null ) return null;

		foreach( var src in m_audioSourceEffects )
		{
			if( src.isPlaying && src.clip == clip )
			{
				return src;
			}
		}

		return null;

	}
}
