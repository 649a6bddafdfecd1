/// <summary>
/// On Awake, shows one randomly chosen child tk2dSprite and disables the renderers of the rest, so
/// each poster displays a single variant.
/// </summary>
public class ItemPoster : UnityEngine.MonoBehaviour
{
    private void Awake()
    {
        tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
        if(sprites == null)
        {
            return;
        }

        int view = UnityEngine.Random.Range(0, sprites.Length);

        for(int i = 0; i < sprites.Length; i++)
        {
            sprites[i].renderer.enabled = (view == i);
        }
    }
}
