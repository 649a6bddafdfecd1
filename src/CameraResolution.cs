/*
 * Adapts the attached camera at startup to screens whose height-to-width ratio differs from the
 * 640x960 reference. It scales a UIViewport's fullSize if one is present, or else the camera's
 * orthographic size or field of view. It then moves the camera along the axis chosen by
 * cameraOption.
 */
using UnityEngine;

public class CameraResolution : MonoBehaviour {

	public const float DEFAULT_SCREEN_WIDTH = 640f;
	public const float DEFAULT_SCREEN_HEIGHT = 960f;

	public enum CameraOption {
		UP,
		DOWN,
		LEFT,
		RIGHT,
		CENTER,
		WIDTH_BASE_CENTER,
		WIDTH_BASE_UP,
	}	

	/// <summary>
	/// Anchoring mode, set per object; CENTER and WIDTH_BASE_CENTER only rescale, because neither
	/// switch has a case that moves the camera for them.
	/// </summary>
	public CameraOption cameraOption = CameraOption.CENTER;

	void Start () 
	{
		base.useGUILayout = false;
		float Width = Screen.width;
		float Height = Screen.height;
		// Ratios are height over width, so a larger value means a taller screen; 640x1136 gives
		// 1.775 against the reference 1.5.
		float CurrentRatio = Height / Width;
		float StandardRatio = DEFAULT_SCREEN_HEIGHT / DEFAULT_SCREEN_WIDTH;
		
		// Nothing changes when the ratios match exactly, or when the screen is wider than the
		// reference and a width-based option is chosen.
		if (StandardRatio == CurrentRatio ||
			StandardRatio > CurrentRatio && (cameraOption == CameraOption.WIDTH_BASE_CENTER || cameraOption == CameraOption.WIDTH_BASE_UP))
			return ;
		
		UIViewport viewport = GetComponent<UIViewport>();
		if(viewport != null)
		{
			// Scales by the current ratio over the reference ratio; at 640x1136 the factor is
			// 1.775 / 1.5, about 1.18.
			viewport.fullSize = viewport.fullSize * (Height / Width) / StandardRatio;
		}
		else
		{
			if(gameObject.camera.isOrthoGraphic)
			{
				float orthographicSize = gameObject.camera.orthographicSize;
				
				// Size grows only for taller screens or width-based options; a wider screen with
				// any other option keeps its size.
				if(cameraOption == CameraOption.WIDTH_BASE_UP || 
					cameraOption == CameraOption.WIDTH_BASE_CENTER || 
					StandardRatio < CurrentRatio)
					gameObject.camera.orthographicSize = gameObject.camera.orthographicSize * (CurrentRatio / StandardRatio);
				
				float changedHalfSize = gameObject.camera.orthographicSize;
				
				// Difference between the two heights at the reference width; 640x1136 gives 1136 -
				// 960 = 176.
				float changedHalfDistance = (CurrentRatio * DEFAULT_SCREEN_WIDTH) - (StandardRatio * DEFAULT_SCREEN_WIDTH);
				
				//	Reset postion
				Vector3 newCameraPos = gameObject.transform.position;
				switch(cameraOption)
				{
				case CameraOption.UP:
				case CameraOption.WIDTH_BASE_UP:
					// Moving down by the growth in half-height keeps the top edge in place: a size
					// of 5 that becomes about 5.92 moves the camera down about 0.92.
					newCameraPos.y -= changedHalfSize - orthographicSize;
					break;
				case CameraOption.DOWN:
					newCameraPos.y += changedHalfSize - orthographicSize;
					break;
				case CameraOption.LEFT:
					newCameraPos.x -= changedHalfDistance;
					break;
				case CameraOption.RIGHT:
					newCameraPos.x += changedHalfDistance;
					break;
				}
				gameObject.transform.position = newCameraPos;
			}
			else
			{
				float fieldOfView = gameObject.camera.fov;
				
				if(cameraOption == CameraOption.WIDTH_BASE_UP || 
					cameraOption == CameraOption.WIDTH_BASE_CENTER || 
					StandardRatio < CurrentRatio)
					gameObject.camera.fov = fieldOfView * (CurrentRatio / StandardRatio);
				
				Vector3 newCameraPos = gameObject.transform.position; 
				// Perspective offsets divide the same height difference by the field of view after
				// scaling.
				float changedHalfDistanceX = ((CurrentRatio * DEFAULT_SCREEN_WIDTH) - (StandardRatio * DEFAULT_SCREEN_WIDTH)) / gameObject.camera.fov;
				float changedHalfDistanceY = ((CurrentRatio * DEFAULT_SCREEN_HEIGHT) - (StandardRatio * DEFAULT_SCREEN_HEIGHT)) / gameObject.camera.fov;
				
				//	Reset postion
				switch(cameraOption)
				{
				case CameraOption.UP:
				case CameraOption.WIDTH_BASE_UP:
					newCameraPos.y -= changedHalfDistanceY;
					break;
				case CameraOption.DOWN:
					newCameraPos.y += changedHalfDistanceY;
					break;
				case CameraOption.LEFT:
					newCameraPos.x -= changedHalfDistanceX;
					break;
				case CameraOption.RIGHT:
					newCameraPos.x += changedHalfDistanceX;
					break;
				}
				gameObject.transform.position = newCameraPos;
			}
		}
	}
}
