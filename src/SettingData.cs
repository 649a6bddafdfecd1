/*
 * Keeps the player's control mode and the music, effect, push and tutorial flags in one instance
 * made on first use. The constructor sets the defaults and then reads a JSON file in the
 * persistent data folder, so the defaults stand when the file is absent. Changes are written only
 * when SaveFile is called. The flag setters are private, so after loading only the control mode
 * can change from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Player settings, kept in a file in the persistent data folder.
/// </summary>
public class SettingData
{
	private const string FILE_NAME = "setting.json";

	private static SettingData m_instance = null;
	public static SettingData Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new SettingData();
			}
			return m_instance;
		}
	}

	private ConfigData.EControlType m_controlMode = ConfigData.EControlType.TILT;

	private SettingData()
	{
		IsShowControlTypeTutorial = true;
		IsBackgroundMusic = true;
		IsEffectSound = true;
		IsPushNotification = true;

		LoadFile();
	}

	/// <summary>
	/// Choosing another mode ends the control-type tutorial.
	/// </summary>
	public ConfigData.EControlType CurrentControlMode
	{
		get { return m_controlMode; }
		set
		{
			if( m_controlMode != value )
			{
				// Setting the same mode again leaves the flag alone, but any real change clears
				// it; within this class only a loaded file holding true sets it back.
				IsShowControlTypeTutorial = false;
			}
			m_controlMode = value;
		}
	}

	public bool IsShowControlTypeTutorial { get; private set; }
	public bool IsBackgroundMusic { get; private set; }
	public bool IsEffectSound { get; private set; }
	public bool IsPushNotification { get; private set; }

	private string FilePath
	{
		get { return System.IO.Path.Combine( Application.persistentDataPath, FILE_NAME ); }
	}

	public void SaveFile()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add( "control", (int)m_controlMode );
		data.Add( "tutorial", IsShowControlTypeTutorial );
		data.Add( "bgm", IsBackgroundMusic );
		data.Add( "effect", IsEffectSound );
		data.Add( "push", IsPushNotification );

		System.IO.File.WriteAllText( FilePath, MiniJSON.Json.Serialize( data ) );
	}

	private void LoadFile()
	{
		if( !System.IO.File.Exists( FilePath ) )
		{
			return;
		}

		IDictionary data = MiniJSON.Json.Deserialize( System.IO.File.ReadAllText( FilePath ) ) as IDictionary;
		// A number comes back boxed as a wider integer type, so Convert is used instead of a cast.
		// If the file does not hold a JSON object, data is null and this read throws, and a flag
		// that is missing or not a bool makes its cast throw.
		m_controlMode = (ConfigData.EControlType)System.Convert.ToInt32( data["control"] );
		IsShowControlTypeTutorial = (bool)data["tutorial"];
		IsBackgroundMusic = (bool)data["bgm"];
		IsEffectSound = (bool)data["effect"];
		IsPushNotification = (bool)data["push"];
	}
}
