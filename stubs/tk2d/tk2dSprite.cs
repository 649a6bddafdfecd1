// Stand-in for tk2d's tk2dSprite: a 2D sprite; it is drawn by its object's Renderer (the engine's renderer shortcut).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}
