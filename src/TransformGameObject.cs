/*
 * Wraps a GameObject and caches its transform and legacy animation component whenever the object
 * is set, so later reads skip the lookups.
 */
using UnityEngine;

public class TransformGameObject
{

	private GameObject m_gameObject;
	public GameObject gameObject
	{
		get
		{
			return m_gameObject;
		}
		set
		{
			m_gameObject = value;
			m_transform = gameObject.transform;
			m_animation = gameObject.animation;
		}
	}


	public TransformGameObject( GameObject obj )
	{
		gameObject = obj;
	}

	private Transform m_transform;
	public Transform transform
	{
		get
		{
			return m_transform;
		}
	}

	private Animation m_animation;
	public Animation animation
	{
		get
		{
			return m_animation;
		}
	}

	/// <summary>
	/// Moves the object to HIDE_POSITION rather than deactivating it.
	/// </summary>
	public void Hide()
	{
		m_transform.position = GPDEFINES.HIDE_POSITION;
	}

}
