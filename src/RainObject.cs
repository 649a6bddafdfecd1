/*
 * Animates every child sprite as a rain streak falling diagonally. StartRain gives each streak a
 * random start, length, delay and scale. UpdateTime must be fed the game clock each frame to move
 * streaks and restart finished ones, and StopRain lets the current streaks finish without
 * restarting.
 */
using UnityEngine;

public class RainObject : MonoBehaviour 
{
	private	struct	SRain
	{
		public Vector3		startPosition;
		public Vector3		endPosition;
		
		public float		fStartTime;
		public float		fDurTime;

		public float		fEndTime
		{
			get
			{
				return fStartTime + fDurTime;
			}
		}


		public tk2dSprite		sprite;
		public Transform		spriteTransform;
	}

	
	SRain[]			m_rains;
	bool			m_isStart;
	bool			m_isStop;

	float			m_fGameTime;


	void Awake()
	{		
		tk2dSprite[] sprites		= GetComponentsInChildren<tk2dSprite>();	
		m_rains						= new SRain[sprites.Length];

		for(int i=0;i<m_rains.Length;++i)
		{
			m_rains[i]						= new SRain();

			m_rains[i].sprite 				= sprites[i];
			m_rains[i].spriteTransform 		= sprites[i].transform;
			// Sprites stay at the hide position until StartRain places them, because UpdateTime
			// does nothing before then.
			m_rains[i].spriteTransform.position = ConfigData.HIDE_POSITION;
		}
	}
	
	public	void	UpdateTime(float fGameTime)
	{
		m_fGameTime	= fGameTime;

		if(!m_isStart)
			return;

		for(int i=0;i<m_rains.Length;++i)
		{
			// A finished streak restarts from its same start point, since positions are only
			// randomised in StartRain. After StopRain it stays at its end point.
			if(m_rains[i].fEndTime < fGameTime)
			{
				if(!m_isStop)
				{
					m_rains[i].fStartTime = fGameTime;
				}
			}
			else
			{
				// The value is clamped, so a streak whose random delay has not yet passed waits at
				// its start point.
				float	fTime =  Mathf.Clamp01((fGameTime - m_rains[i].fStartTime)/m_rains[i].fDurTime);

				Vector3	position = m_rains[i].startPosition + (m_rains[i].endPosition - m_rains[i].startPosition) * fTime;

				m_rains[i].spriteTransform.localPosition	=	position;
			}
		}
	}
	
	public	void	StartRain()
	{
		for(int i=0;i<m_rains.Length;++i)
		{
			m_rains[i].startPosition = new Vector3(Random.Range(0f, 500f), Random.Range( 300f, 500f ));

			float preferredLength = Random.Range(1000f, 1200f);
			float offsetX = -0.5f * preferredLength;
			// These are the cosine and sine of 60 degrees, so every streak moves down and to the
			// left at the same angle.
			float offsetY = -0.8660254f * preferredLength;

			m_rains[i].endPosition	= m_rains[i].startPosition + new Vector3(offsetX, offsetY);
			
			// This uses the clock from the last UpdateTime call, so UpdateTime must have run
			// before StartRain for the delays to line up.
			m_rains[i].fStartTime	= m_fGameTime + Random.Range(0f, 0.5f);
			// The duration grows with length. For example, 1000 gives 1 second, 1100 gives 1.5
			// seconds and 1200 gives 2 seconds.
			m_rains[i].fDurTime		= 1.0f + (preferredLength-1000f)/200f;

			m_rains[i].spriteTransform.localScale 	= new Vector3(1f, Random.Range(3f, 5f), 1f);
			m_rains[i].spriteTransform.localPosition	= m_rains[i].startPosition;

		}

		m_isStart	= true;
		m_isStop	= false;
	}

	public	void	StopRain()
	{
		m_isStop = true;
	}


}
