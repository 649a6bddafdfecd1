using UnityEngine;

/// <summary>
/// One step block. The kind picks which of blockSprites is shown and how high the hero bounces.
/// </summary>
public class BlockObject : TransformMonoBehaviour
{
	public enum EBlockList
	{
		NORMAL_1 = 0,
		KEEP = 1,			// green sticky block, low bounce
		PENETRATE = 2,		// rainbow block, high bounce
		NORMAL_2 = 3,
		VANISH = 4,
		DESTROY_OTHER = 5,	// the angel line
	}

	// One object per kind, in EBlockList order; only the current kind's is active. May be empty.
	public GameObject[] blockSprites;

	private int m_iBlockIndex;

	public int BlockIndex
	{
		get { return m_iBlockIndex; }
		set
		{
			m_iBlockIndex = value;

			if(blockSprites == null)
			{
				return;
			}

			for(int i = 0; i < blockSprites.Length; i++)
			{
				if(blockSprites[i] != null)
				{
					blockSprites[i].SetActiveRecursively(i == m_iBlockIndex);
				}
			}
		}
	}

	public void PlayJumpAnimation()
	{
		// Named, so the angel line's other states (AngelBlock) are never started by a bounce.
		if(animation != null)
		{
			animation.Play("BlockJump");
		}
	}
}
