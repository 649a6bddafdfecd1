/*
 * Background decoration that can play its child animations at a random speed and be placed at a
 * given height with a random horizontal offset.
 */
using UnityEngine;

public class BGObject : TransformMonoBehaviour {

	public bool isRandomPosition = true;
	public bool isRandomAnimationSpeed = true;

	void Awake()
	{
		//アニメーションスピードをランダムにする場合
		if( isRandomAnimationSpeed )
		{
			Animation anim = GetComponentInChildren< Animation >();
			//アニメーションノード付き
			if( anim != null )
			{
				//0.5から1ランダム（float
				float random = Random.Range( 0.5f, 1f );

				//それぞれ
				foreach( AnimationState state in anim )
				{
					state.speed = random;
				}
			}
		}
	}

	public void SetPosition( float height )
	{
		//x指定なしデフォルト
		float x = 0f;
		float minX = -130f;
		float maxX = 130f;

		//ランダムポジションをする場合
		if( isRandomPosition )
		{
			//-130から130 ランダム（float
			x = Random.Range( minX, maxX );
		}

		Vector3 org = transform.localPosition;
		org.y = height;
		org.x = x;

		transform.localPosition = org;

	}
}
