using UnityEngine;

/// <summary>
/// Device input in one place: the accelerometer and the first touch (mouse button 0).
/// </summary>
public class InputHelper
{
	public static Vector3 GetAcceleration()
	{
		return Input.acceleration;
	}

	public static bool IsPressed
	{
		get { return Input.GetMouseButton( 0 ); }
	}

	public static Vector3 GetTouchPosition( int index )
	{
		return Input.mousePosition;
	}
}
