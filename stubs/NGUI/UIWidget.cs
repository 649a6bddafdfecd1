// Stand-in for NGUI's UIWidget: the base of drawn UI elements, holding their tint and draw order.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
}
