/*
 * Turns player input into a horizontal move each time GetMove is called: tilt mode scales the
 * accelerometer's x by tiltMovePower, touch mode returns the touch's change in world x since the
 * previous call, and other modes return 0.
 */
using UnityEngine;

public class MainCharacterController : TransformMonoBehaviour
{
	public Camera gameCamera;

	private Transform m_cameraTransform;

	private float tiltMovePower = 25;

	private bool m_isTouchStart;
	private Vector3 m_lastTouchPosition;

	void Awake()
	{
		m_cameraTransform = gameCamera.GetComponent<Transform>();
		m_isTouchStart = false;
	}

	/// <summary>
	/// 점프 시 X축 아이템 적용위치. -1~1 사이값
	/// </summary>
	/// <returns>The move.</returns>
	public float GetMove()
	{
		float move = 0;

		if(SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TILT)
		{
			Vector3 accelerationInput = InputHelper.GetAcceleration();
			move = tiltMovePower * accelerationInput.x;
		}
		else if(SettingData.Instance.CurrentControlMode == ConfigData.EControlType.TOUCH)
		{
			// The first pressed frame only records the point and returns 0; release clears the
			// flag so the next touch starts fresh instead of jumping.
			if(!m_isTouchStart && InputHelper.IsPressed)
			{
				m_isTouchStart = true;

				Vector3 touchPointTemp = InputHelper.GetTouchPosition(0);
				touchPointTemp.z = -m_cameraTransform.position.z;
				m_lastTouchPosition = gameCamera.ScreenToWorldPoint(touchPointTemp);
			}
			else if(InputHelper.IsPressed)
			{
				Vector3 touchPointTemp = InputHelper.GetTouchPosition(0);
				touchPointTemp.z = -m_cameraTransform.position.z;
				Vector3 touchPoint = gameCamera.ScreenToWorldPoint(touchPointTemp);

				move = touchPoint.x - m_lastTouchPosition.x;
				m_lastTouchPosition = touchPoint;
			}
			else
			{
				m_isTouchStart = false;
			}
		}

		return move;
	}
}
