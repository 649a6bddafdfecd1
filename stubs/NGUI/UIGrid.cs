// Stand-in for NGUI's UIGrid: lays out its active children in one column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		for (int i = 0; i < children.Count; ++i)
			children[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
	}
}
