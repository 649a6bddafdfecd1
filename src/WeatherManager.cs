using UnityEngine;

/// <summary>
/// Rain from the rain item: drops and the rain sound for RAIN_TIME seconds of game time.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	private const float RAIN_TIME = 10f;

	public RainObject rainObject;

	private bool m_isRain;
	private float m_fGameTime;
	private float m_fRainEndTime;

	public void StartWeather()
	{
		// Another rain item while raining restarts the drops and the time, not the sound.
		m_fRainEndTime = m_fGameTime + RAIN_TIME;
		rainObject.StartRain();

		if(!m_isRain)
		{
			m_isRain = true;
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.RAIN);
		}
	}

	public void PauseWeather()
	{
		if(m_isRain)
		{
			AudioManager.Instance.StopEffect(AudioManager.EEffect.RAIN);
		}
	}

	public void ResumeWeather()
	{
		if(m_isRain)
		{
			AudioManager.Instance.PlayEffect(AudioManager.EEffect.RAIN);
		}
	}

	public void EndGame()
	{
		StopWeather();
	}

	public void UpdateTime(float gameTime)
	{
		m_fGameTime = gameTime;
		rainObject.UpdateTime(gameTime);

		if(m_isRain && gameTime >= m_fRainEndTime)
		{
			StopWeather();
		}
	}

	private void StopWeather()
	{
		if(!m_isRain)
		{
			return;
		}

		m_isRain = false;
		rainObject.StopRain();
		AudioManager.Instance.StopEffect(AudioManager.EEffect.RAIN);
	}
}
