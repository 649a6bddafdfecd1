/*
 * On start, marks its block as DESTROY_OTHER; EndEffector plays the AngelBlock animation and
 * disables its collider.
 */
using UnityEngine;


public class AngelLineEffector : TransformMonoBehaviour {

	public Camera gameCamera;

	void Start()
	{
		BlockObject block = GetComponent< BlockObject >();
		block.BlockIndex = (int)BlockObject.EBlockList.DESTROY_OTHER;
	}

	public void EndEffector()
	{
		animation.Play( "AngelBlock", PlayMode.StopAll );
		collider.enabled = false;
	}

}
