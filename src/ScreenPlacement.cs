/*
 * Pins an object to a screen anchor every frame. The ScreenPlacement component passes its anchor
 * and pixel offset to extension overloads on GameObject and Transform. Each overload forwards to
 * DoScreenPlacement, supplying Vector2.zero or Camera.main for any omitted argument.
 * DoScreenPlacement turns the anchor plus offset into a pixel point, unprojects it through the
 * camera at the target's current depth, and writes the result to the target's world position.
 * Rotation and scale are never touched.
 */
using UnityEngine;

public class ScreenPlacement : MonoBehaviour {

	public ScreenPosition position;
	/// <summary>
	/// Offset in pixels, measured inward from the chosen edge; for middle anchors it shifts right
	/// on x and down on y.
	/// </summary>
	public Vector2 pixelOffset;

	// Update is called once per frame
	void Update () {
		// Re-placing in every Update keeps the object on its anchor after screen resizes or camera
		// moves, and this call always uses Camera.main.
		gameObject.ScreenPlacement(position, pixelOffset);
	}
}

public static class ScreenPlacementExtension{

	public static void ScreenPlacement(  this GameObject target, ScreenPosition position){
		 DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	public static void ScreenPlacement(  this GameObject target, ScreenPosition position, Camera renderingCamera){
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	public static void ScreenPlacement(  this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge){
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	public static void ScreenPlacement(  this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera){
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	public static void ScreenPlacement(  this Transform target, ScreenPosition position){
		DoScreenPlacement(target, position, Vector2.zero, Camera.main);
	}
	public static void ScreenPlacement(  this Transform target, ScreenPosition position, Camera renderingCamera){
		DoScreenPlacement(target, position, Vector2.zero, renderingCamera);
	}
	public static void ScreenPlacement(  this Transform target, ScreenPosition position, Vector2 pixelsFromEdge){
		DoScreenPlacement(target, position, pixelsFromEdge, Camera.main);
	}
	public static void ScreenPlacement(  this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera){
		DoScreenPlacement(target, position, pixelsFromEdge, renderingCamera);
	}


	/// <summary>
	/// Horizontal offset is added for left and middle columns and subtracted for right ones;
	/// vertical offset is subtracted for upper and middle rows and added for lower ones, so
	/// positive values point inward or rightward/downward.
	/// </summary>
	static void DoScreenPlacement(  this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera){

		// Stays at the origin if the anchor matches no case below, and the target is then moved
		// there.
		Vector3 placementPosition = Vector3.zero;

		//Calculate distance between camera and target on Z's axis.
		float distance = -renderingCamera.transform.position.z + target.position.z;

		switch(position){
		
		// Screen.height is the top in pixel space, so a 1920-pixel-high screen with y offset 30
		// gives pixel row 1890.
		case ScreenPosition.UpperLeft:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x,
			                                                                   Screen.height - pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.UpperMiddle:
			// Screen.width / 2 is integer division, so a 1081-pixel width centres at 540 before
			// the offset is added.
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x,
			                                                                   Screen.height - pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.UpperRight:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x,
			                                                                   Screen.height - pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.Left:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x,
			                                                                   Screen.height/2 - pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.Middle:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x,
			                                                                   Screen.height/2 - pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.Right:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x,
			                                                                   Screen.height/2 - pixelsFromEdge.y,
			                                                                   distance));
			break;
		// Pixel (0,0) is the bottom-left corner, so lower anchors use the offsets directly.
		case ScreenPosition.LowerLeft:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x,
			                                                                   pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.LowerMiddle:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x,
			                                                                   pixelsFromEdge.y,
			                                                                   distance));
			break;
		case ScreenPosition.LowerRight:
			placementPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x,
			                                                                   pixelsFromEdge.y,
			                                                                   distance));
			break;
		}

		// The depth passed as z is the camera-to-target z difference, so a camera at z -10 and a
		// target at z 0 give 10 and the target keeps its z.
		target.position = placementPosition;
	}
}
