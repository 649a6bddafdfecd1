using UnityEngine;

/// <summary>
/// Base of the scripts that move their object every frame: the Transform is looked up once.
/// </summary>
public class TransformMonoBehaviour : MonoBehaviour
{
	private Transform m_transform;

	public new Transform transform
	{
		get
		{
			if( m_transform == null )
			{
				m_transform = base.transform;
			}
			return m_transform;
		}
	}
}
