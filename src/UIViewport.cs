using UnityEngine;

/// <summary>
/// This script, when attached to a camera, will ensure that the specified point is always visible.
/// It's extremely useful if you want to make sure the player can always see a specific point.
/// You could thing of it as an extremely limited RenderTexture.
/// To make it work, attach it to a camera that has another camera as a parent, then specify the target point.
/// Through this you can create the effect of a miniature 3D window.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				// Screen space position of the top-left and bottom-right points
				Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				// Screen y grows upward, so bottomRight gives the bottom edge. Dividing by the
				// screen size gives 0..1 viewport units. On a 1000x800 screen, p0 (100,600) and p1
				// (500,200) give the rect (0.1, 0.25, 0.4, 0.5).
				Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen space dimensions of the rectangle
				Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
					(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);

				// Size relative to the height of the full screen as a 100%
				float size = fullSize * rect.height;

				// Apply changes
				if (rect != mCam.rect) mCam.rect = rect;
				// Orthographic size scales with the rect height, so fullSize 1 with a height of
				// 0.5 gives 0.5.
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				// If either corner is unassigned, nothing here runs and the camera keeps its last
				// state.
				mCam.enabled = false;
			}
		}
	}
}
