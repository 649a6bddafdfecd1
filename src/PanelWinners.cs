/*
 * Fills a winners panel with the first three entries of a ranking and plays a winners sound. Each
 * slot gets a name, a score with an "m" suffix, a friend photo (or the default one), and a marker
 * showing whether the entry is the current player or a rival. StopPanel only stops that sound and
 * leaves the panel active.
 */
using UnityEngine;

public class PanelWinners : MonoBehaviour
{
	public UILabel[] textNames;
	public UILabel[] textScores;
	public UITexture[] texturePhotos;
	public GameObject[] spriteMys;
	public GameObject[] spriteRivals;

	public struct RankOne
	{
		public string	name;
		public int		score;
		public string	id;
	}

	public void StartPanel(RankOne[] ranks)
	{
		gameObject.SetActiveRecursively(true);

		// The panel is activated first, so with fewer than three ranks it shows whatever labels it
		// held before, and no sound plays.
		if(ranks.Length<3)
			return;

		for(int i=0;i<3;++i)
		{
			textNames[i].text = ranks[i].name;
			textScores[i].text = string.Format("{0}m", ranks[i].score);

			Texture photoData = FlyingBoyFacebook.Instance.GetFriendPhoto(ranks[i].id);
			if(photoData==null)
			{
				photoData = FlyingBoyFacebook.Instance.GetDefaultPhoto();
			}

			// Each call copies the slot's current material, so a new photo changes only this slot
			// and not other widgets sharing the material.
			texturePhotos[i].material = new Material(texturePhotos[i].material);

			texturePhotos[i].mainTexture = photoData;

			bool bIsMe = FlyingBoyFacebook.Instance.IsMe(ranks[i].id);
			spriteMys[i].SetActiveRecursively(bIsMe);
			spriteRivals[i].SetActiveRecursively(!bIsMe);
		}

		AudioManager.Instance.PlayEffect(AudioManager.EEffect.WINNERS);
	}

	public void	StopPanel()
	{
		AudioManager.Instance.StopEffect(AudioManager.EEffect.WINNERS);
	}
}
