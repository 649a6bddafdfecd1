/// <summary>
/// Pooled pickup: itemIndex picks its pool in ItemsManager, and Hide parks it at
/// ConfigData.HIDE_POSITION instead of deactivating it.
/// </summary>
public class ItemObject : TransformMonoBehaviour
{
    public int itemIndex;

    public UnityEngine.Vector3 Position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public void Hide()
    {
        Position = ConfigData.HIDE_POSITION;
    }

    public int ItemIndex
    {
        get { return itemIndex; }
    }
}
