using UnityEngine;

/// <summary>
/// Attaching this script to an object will cause all of its children to be sized and positioned to the specified camera's viewport.
/// If no camera was specified, Camera.main is assumed.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
    public float fullSize = 1f;

	Camera mCam;
	
	void Start()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y grows upward, so the bottom-right point gives the rect's bottom edge. All
			// four values are fractions of the screen size.
			Rect rect = new Rect(tl.x/Screen.width, br.y/Screen.height,
                (br.x - tl.x)/Screen.width, (tl.y - br.y)/Screen.height);
            // The ortho size scales with the framed height. With fullSize 1, a region half the
            // screen tall gives 0.5.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
