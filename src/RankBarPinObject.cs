/*
 * Places a score pin at a height with a given draw depth and label. StartOut hides it by moving it
 * off screen instead of deactivating it.
 */
using UnityEngine;

public class RankBarPinObject : TransformMonoBehaviour
{
	public 	UISprite	spritePin;
	public 	UILabel		textScore;

	
	public	void	StartIn(float h, int score, int depth, bool isMe)
	{		
		Vector3	position = transform.position;
		position.y 		= h;
		transform.position = position;

		spritePin.depth = depth;
		textScore.depth	= depth;		
		textScore.text	= string.Format("{0}m", score);

		// Only the player's pin is recoloured. Other pins keep the label's existing colour,
		// including a red set by an earlier call.
		if(isMe)
		{
			textScore.color = new Color(233/255f, 30/255f, 30/255f);		
		}
	}
	
	public	void	StartOut()
	{
		transform.position = ConfigData.HIDE_POSITION;
	}
}
