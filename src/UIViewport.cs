using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it be perfectly aligned with the specified target on the screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera whose viewport rectangle will be used to align this one.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// If set, camera's viewport will be restricted by this rectangle.
	/// </summary>

	public Transform topLeft, bottomRight;

	Camera mCam;

	/// <summary>
	/// If set, the camera will adjust its orthographic size instead.
	/// </summary>

	public float fullSize = 1f;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// Without both markers, the camera keeps its current rect and size.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right marker gives the rect's bottom. E.g. a
			// 1000x500 screen with tl (100,400) and br (600,100) gives (0.1, 0.2, 0.5, 0.6).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
			                     (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Scales with the rect's height, so world units per pixel stay constant.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
