/*
 * Shows one ranked player in a sliding bar. StartIn places the bar at a height, sets the score and
 * photo, plays the entry animation and colours the score. StartOut plays a win sound and the exit
 * animation.
 */
using UnityEngine;

public class RankBarOneObject : TransformMonoBehaviour
{	
	public	GameObject	animationObject;
	public	UITexture	texturePhoto;
	public 	UILabel		textScore;

	Material	m_material;

	public	void	StartIn(string id, int score, float h)
	{		
		Vector3	position = transform.position;
		position.y 		= h;
		transform.position = position;
		
		textScore.text	= string.Format("{0}m", score);
		ChangePhoto(id);

		animationObject.animation.Play("RankBarIn");

		// Red marks the player's own bar. With no valid session, every bar is shown red; with a
		// session, other players are blue.
		if(FlyingBoyFacebook.Instance.IsSessionValid()==false || FlyingBoyFacebook.Instance.IsMe(id))
		{
			textScore.color = new Color(233/255f, 30/255f, 30/255f);		
		}
		else
		{
			textScore.color = new Color(0f, 98/255f, 149/255f);		
		}
	}

	public	void	StartOut()
	{
		AudioManager.Instance.PlayEffect(AudioManager.EEffect.MAINGAME_RANKBAR_WIN);
		animationObject.animation.Play("RankBarOut");
	}
		
	
	void	ChangePhoto(string id)
	{
		Texture photoData = FlyingBoyFacebook.Instance.GetFriendPhoto(id);
		if(photoData==null)
		{
			photoData = FlyingBoyFacebook.Instance.GetDefaultPhoto();
		}
		
		// One copy for this bar, made at the first call and kept for the next.
		if(m_material == null)
		{
			m_material = new Material(texturePhoto.material);
		}
		texturePhoto.material = m_material;
        	
		// A missing friend photo falls back to the default one, so the texture is never set to
		// null by this method.
		texturePhoto.mainTexture = photoData;
	}
}
