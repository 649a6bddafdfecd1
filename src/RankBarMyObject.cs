/*
 * Moves this object's world y to the given height, keeping x and z.
 */
using UnityEngine;

public class RankBarMyObject : TransformMonoBehaviour
{
	public	void	SetPosition(float h)
	{
		Vector3	position = transform.position;
		position.y 		= h;
		transform.position = position;		
	}
}
