/// <summary>
/// Spawns pickups from fixed pools as the climb rises and applies their effects. Awake sorts every
/// child ItemObject into one of eight queues by ItemIndex. NextBlock, fed block positions, calls
/// AddItem once the height gap exceeds ITEM_DURATION_HEIGHT, and AddItem picks an index and moves
/// that pool's front object there. Shown items are kept in spawn order, FixedUpdate hides the
/// oldest once it falls below the camera, and PlayItem turns a collected item into its Maingame
/// effect.
/// </summary>
public class ItemsManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.Camera gameCamera;
    public Maingame maingame;

	// Use this for initialization
	private void Awake ()
    {
        for(int i = 0; i < m_qItems.Length; i++)
        {
            m_qItems[i] = new System.Collections.Generic.Queue<ItemObject>();
        }

        ItemObject[] items = GetComponentsInChildren<ItemObject>();
        foreach(ItemObject item in items)
        {
            item.Hide();
            // ItemIndex must be 0 to 7 to fit the eight queues, and every index AddItem can pick
            // needs at least one child, since Dequeue on an empty queue throws.
            m_qItems[item.ItemIndex].Enqueue(item);
        }

        m_fNextRainItemHeight = ConfigData.ITEM_RAIN_DURATION_HEIGHT;
	}

    private void AddItem(UnityEngine.Vector3 position)
    {
        int newItemNumber = 0;
        // Passing the next rain height always spawns item 6, which starts weather in PlayItem, and
        // moves the threshold up by one interval.
        if(position.y > m_fNextRainItemHeight)
        {
            newItemNumber = 6;
            m_fNextRainItemHeight += ConfigData.ITEM_RAIN_DURATION_HEIGHT;
        }
        else
        {
            float chance = UnityEngine.Random.Range(0.0f, 1.0f);

            System.Collections.Generic.List<int> randomItemList = new System.Collections.Generic.List<int>();

            randomItemList.Add(2);
            randomItemList.Add(4);
            randomItemList.Add(5);
            randomItemList.Add(3);
            // Item 1 is left out of the random choice while the no-green effector is active.
            if(GameData.Instance.IsNoGreenEffector == false)
            {
                randomItemList.Add(1);
            }

            // The special clock is tested first, so the plain clock only gets values above that
            // threshold up to ITEM_CHANCE_CLOCK; all higher values pick uniformly from the list.
            if(chance <= ConfigData.ITEM_CHANCE_SPECIAL_CLOCK)
            {
                newItemNumber = 7;
            }

            else if ( chance <= ConfigData.ITEM_CHANCE_CLOCK)
            {
                newItemNumber = 0;
            }
            else
            {	
	            newItemNumber = randomItemList[UnityEngine.Random.Range(0, randomItemList.Count)];
            }
        }

        // Taking from the front and re-enqueuing rotates the pool, so objects are reused in turn;
        // if more of one type is needed than the pool holds, an item still on screen is moved.
        ItemObject newItem = m_qItems[newItemNumber].Dequeue();
        newItem.Position = position;

        m_qItems[newItemNumber].Enqueue(newItem);
        m_qShowItems.Enqueue(newItem);

        m_fLastItemHeight = position.y;
    }

	private void FixedUpdate ()
    {
        if(m_qShowItems.Count == 0)
        {
            return;
        }

        // Only the oldest shown item is checked, and at most one is removed per step; items spawn
        // at rising heights, so the oldest is the lowest. A viewport y below -0.05 is just under
        // the bottom edge.
        ItemObject item = m_qShowItems.Peek();

        if(gameCamera.WorldToViewportPoint(item.Position).y < -0.05f)
        {
            item.Hide();

            m_qShowItems.Dequeue();
        }
	}

    public void NextBlock(UnityEngine.Vector3 position)
    {
        if(position.y > m_fLastItemHeight + ConfigData.ITEM_DURATION_HEIGHT)
        {
            AddItem(position);
        }
    }

    public void PlayItem(ItemObject obj)
    {
        switch(obj.ItemIndex)
        {
            case 0:
            maingame.AddTime(ConfigData.CLOCK_ITEM_TIME);
            break;

            case 7:
            maingame.AddTime(ConfigData.SPECIAL_CLOCK_ITEM_TIME);
            DailyMissionManager.Instance.AddSpecialClockItem();
            break;

            case 1:
            maingame.BlockTimeMode(1);
            break;

            case 2:
            maingame.BlockTimeMode(2);
            DailyMissionManager.Instance.AddHighItem();
            break;

            case 3:
            maingame.BlockTimeMode(3);
            break;

            case 4:
            maingame.SpeedCharacterMode(); 
            DailyMissionManager.Instance.AddSpeedItem();
            break;

            case 5:
            maingame.DoubleJumpMode(); 
            DailyMissionManager.Instance.AddJumpItem();
            break;

            case 6:
            maingame.StartWeather();
            break;
        }

        // Hidden after use, but not removed from m_qShowItems here.
        obj.Hide();
    }

    /// <summary>
    /// One queue per item index 0 to 7; Awake creates each queue.
    /// </summary>
    private System.Collections.Generic.Queue<ItemObject> [] m_qItems = new System.Collections.Generic.Queue<ItemObject>[8];

    private System.Collections.Generic.Queue<ItemObject> m_qShowItems = new System.Collections.Generic.Queue<ItemObject>();

    private float m_fLastItemHeight;
    /// <summary>
    /// Height at which the next guaranteed rain item spawns; it starts at one
    /// ITEM_RAIN_DURATION_HEIGHT.
    /// </summary>
    private float m_fNextRainItemHeight;
}
