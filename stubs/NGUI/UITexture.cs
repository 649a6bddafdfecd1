// Stand-in for NGUI's UITexture: a widget drawing a texture through its material.
using UnityEngine;

public class UITexture : UIWidget
{
	Material m_material;

	// Made on first use, as the widget always draws with some material.
	public Material material
	{
		get { if (m_material == null) m_material = new Material(); return m_material; }
		set { m_material = value; }
	}

	public Texture mainTexture
	{
		get { return material.mainTexture; }
		set { material.mainTexture = value; }
	}
}
