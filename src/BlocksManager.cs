using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Recycles its child blocks: one that leaves the bottom of the view moves above the highest.
/// </summary>
public class BlocksManager : MonoBehaviour
{
	public Camera gameCamera;
	public ItemsManager itemsManager;

	private float blockDurationHeight = 5f;
	private float moveLeft = -130f;
	private float moveRight = 130f;
	// Blocks go 5% of a screen below the view, like the items placed on them.
	private float hideViewport = -0.05f;

	private BlockObject[] m_blocks;
	private float m_fLastBlockHeight;

	private bool m_isFixedBlockMode;
	private int m_iFixedBlockIndex;

	private void Awake()
	{
		m_blocks = GetComponentsInChildren<BlockObject>();
	}

	public void Reset()
	{
		m_isFixedBlockMode = false;

		// The first block sits one step above the bottom edge of the view.
		m_fLastBlockHeight = gameCamera.ViewportToWorldPoint(new Vector3(0.5f, 0f, 0f)).y;

		foreach(BlockObject block in m_blocks)
		{
			NextBlock(block);
		}
	}

	private void FixedUpdate()
	{
		if(m_blocks == null)
		{
			return;
		}

		foreach(BlockObject block in m_blocks)
		{
			if(gameCamera.WorldToViewportPoint(block.transform.position).y < hideViewport)
			{
				NextBlock(block);
			}
		}
	}

	private void NextBlock(BlockObject block)
	{
		m_fLastBlockHeight += blockDurationHeight;

		Vector3 position = block.transform.position;
		position.x = Random.Range(moveLeft, moveRight);
		position.y = m_fLastBlockHeight;
		block.transform.position = position;
		block.BlockIndex = m_isFixedBlockMode ? m_iFixedBlockIndex : RandomBlockIndex();

		itemsManager.NextBlock(position);
	}

	private int RandomBlockIndex()
	{
		List<int> randomBlockList = new List<int>();

		randomBlockList.Add((int)BlockObject.EBlockList.NORMAL_1);
		randomBlockList.Add((int)BlockObject.EBlockList.PENETRATE);
		randomBlockList.Add((int)BlockObject.EBlockList.NORMAL_2);
		// Under the no-green effect the green block never appears.
		if(GameData.Instance.IsNoGreenEffector == false)
		{
			randomBlockList.Add((int)BlockObject.EBlockList.KEEP);
		}

		return randomBlockList[Random.Range(0, randomBlockList.Count)];
	}

	public void StartFixedBlockMode(int index)
	{
		m_isFixedBlockMode = true;
		m_iFixedBlockIndex = index;

		// Blocks already laid out change too, so the item shows at once.
		foreach(BlockObject block in m_blocks)
		{
			block.BlockIndex = index;
		}
	}

	public void StopFixedBlockMode()
	{
		m_isFixedBlockMode = false;

		// Blocks already laid out go back to random kinds, as the start gave them the fixed one.
		foreach(BlockObject block in m_blocks)
		{
			block.BlockIndex = RandomBlockIndex();
		}
	}

	public bool IsFixedBlockMode
	{
		get { return m_isFixedBlockMode; }
	}
}
