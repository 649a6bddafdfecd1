using UnityEngine;

/// <summary>
/// Fades the night overlay in over changeTime seconds of game time from the first StartNight.
/// </summary>
public class DaynightManager : MonoBehaviour
{
	public UISprite spriteNight;

	private bool m_isNight;
	private float m_fNightStartTime;
	private float m_fChangeTime;

	public void Reset()
	{
		m_isNight = false;
		SetNightAlpha(0f);
	}

	public void StartNight(float gameTime, float changeTime)
	{
		// Called every step once night is due; only the first call counts.
		if(m_isNight)
		{
			return;
		}

		m_isNight = true;
		m_fNightStartTime = gameTime;
		m_fChangeTime = changeTime;
	}

	public void UpdateTime(float gameTime)
	{
		if(!m_isNight)
		{
			return;
		}

		float alpha = (m_fChangeTime > 0f) ? Mathf.Clamp01((gameTime - m_fNightStartTime) / m_fChangeTime) : 1f;
		SetNightAlpha(alpha);
	}

	private void SetNightAlpha(float alpha)
	{
		Color color = spriteNight.color;
		color.a = alpha;
		spriteNight.color = color;
	}
}
