using UnityEngine;

namespace FS.Handlers
{
	/// <summary>
	/// Moves its object up and down with a touch or mouse drag, kept between 0 and
	/// contentHeight - viewHeight.
	/// </summary>
	public class FSScrollController : MonoBehaviour
	{
		public float contentHeight;
		public float viewHeight;

		private bool isDragging;
		private Vector3 lastPosition;

		/// <summary>
		/// True while a drag lasts and on the frame it ends; a tap that does not move is no drag.
		/// </summary>
		public bool ScrollController()
		{
			Vector3 pointer;
			bool began, ended;
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				pointer = touch.position;
				began = touch.phase == TouchPhase.Began;
				ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			}
			else if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				pointer = Input.mousePosition;
				began = Input.GetMouseButtonDown(0);
				ended = Input.GetMouseButtonUp(0);
			}
			else
			{
				isDragging = false;
				return false;
			}

			if(began)
			{
				lastPosition = pointer;
				isDragging = false;
				return false;
			}

			// Pixels turned into world units at the object's distance from the camera.
			float distance = transform.position.z - Camera.main.transform.position.z;
			float moved = Camera.main.ScreenToWorldPoint(new Vector3(0, pointer.y, distance)).y - Camera.main.ScreenToWorldPoint(new Vector3(0, lastPosition.y, distance)).y;
			lastPosition = pointer;
			if(moved != 0)
			{
				isDragging = true;
				float y = Mathf.Clamp(transform.position.y + moved, 0, contentHeight - viewHeight);
				transform.position = new Vector3(transform.position.x, y, transform.position.z);
			}

			bool wasDragging = isDragging;
			if(ended)
			{
				isDragging = false;
			}
			return wasDragging;
		}
	}
}
