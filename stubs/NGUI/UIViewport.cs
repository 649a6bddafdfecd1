// Stand-in for NGUI's UIViewport: the size of the view the camera shows, scaled for the screen's aspect.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
}
