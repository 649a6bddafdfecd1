/*
 * Plays a looping background clip and a jump sound picked by block type, each on its own
 * AudioSource created in Awake.
 */
using UnityEngine;

public class AudioMaingame : MonoBehaviour
{

	public AudioClip audioClipBG;
	public AudioClip audioClipDefaultJump;
	public AudioClip audioClipRainbowJump;

	private AudioSource m_audioSourceBG;
	private AudioSource m_audioSourceJump;

	void Awake()
	{
		// Two separate sources let a jump sound play without cutting off the looping background.
		m_audioSourceBG = gameObject.AddComponent<AudioSource>();
		m_audioSourceJump = gameObject.AddComponent<AudioSource>();
		m_audioSourceBG.playOnAwake = false;
		m_audioSourceJump.playOnAwake = false;
	}

	public void PlayBG()
	{
		m_audioSourceBG.clip = audioClipBG;
		m_audioSourceBG.loop = true;
		m_audioSourceBG.Play();
	}
	public void StopBG()
	{
		m_audioSourceBG.Stop();
	}

	/// <summary>
	/// PENETRATE blocks get the rainbow clip and the five other listed types get the default one;
	/// any other index leaves clip null, and that null is still assigned and played.
	/// </summary>
	public void PlayJump( int blockIndex )
	{
		AudioClip clip = null;
		switch( blockIndex )
		{
			case (int)BlockObject.EBlockList.NORMAL_1:
			case (int)BlockObject.EBlockList.NORMAL_2:
			case (int)BlockObject.EBlockList.KEEP:
			case (int)BlockObject.EBlockList.VANISH:
			case (int)BlockObject.EBlockList.DESTROY_OTHER:
				clip = audioClipDefaultJump;
				break;
			case (int)BlockObject.EBlockList.PENETRATE:
				clip = audioClipRainbowJump;
				break;

		}
		m_audioSourceJump.clip = clip;
		m_audioSourceJump.Play();
	}
}
