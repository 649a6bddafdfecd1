/*
 * Scene singleton set in Awake that hands out a random color with its index and a random size from
 * inspector arrays.
 */
using UnityEngine;

public class ScriptObject : MonoBehaviour {
	
	private static ScriptObject s_instance = null;
	public static ScriptObject Instance
	{
		get
		{
			return s_instance;
		}
	}
	
	private void Awake()
	{
		s_instance = this;
	}

	public Color[] colors;
	public float[] sizes;
	public int desroyCount = 3;

	public void GetColor( out Color color, out int index )
	{
		// Integer Range excludes its maximum, which keeps index inside colors.
		index = Random.Range( 0, colors.Length );
		color = colors[ index ];
	}

	public float GetSize()
	{
		int rand = Random.Range( 0, sizes.Length );
		return sizes[ rand ];
	}
	
}
