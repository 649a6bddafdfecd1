/*
 * Holds the shared far-away position that Hide moves objects to.
 */
using UnityEngine;

public class GPDEFINES {

	//プレイヤーが遠い
	public static Vector3 HIDE_POSITION = new Vector3( 0f, 0f, -10000f );

	public GPDEFINES()
	{
	}

}
