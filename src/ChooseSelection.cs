/*
 * Turns a tap or click on one of two side objects into a saved choice and a scene change. A
 * raycast from the pointer finds the hit object, and its name picks "dark" or "light". That value
 * is stored under the "side" preference before ViewController loads. Touch input is checked first,
 * and the mouse path runs only when no finger is down.
 */
using UnityEngine;

public class ChooseSelection : MonoBehaviour {

	private bool isTransitionStarted;
	// Use this for initialization
	void Start () {
		isTransitionStarted = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0)
		{
			if(!isTransitionStarted)
			{
				Ray finger_ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit finger_hit;
				if(Physics.Raycast(finger_ray, out finger_hit)){
					
					string type = string.Empty;
					
					Debug.Log("HITTTTT");
					if(finger_hit.collider.gameObject.name.Equals("dark_side"))
					{
						type = "dark";
						Debug.Log( " You just hit DARK");
					}
					else if(finger_hit.collider.gameObject.name.Equals("light_side"))
					{
						type = "light";
						Debug.Log( " You just hit LIGHT");
					}

					// Set before loading, so later frames of the same touch skip the raycast and
					// do not load the scene again.
					isTransitionStarted = true;
					PlayerPrefs.SetString("side", type);
					Application.LoadLevel("ViewController");
                }
			}
		}
		else if(Input.GetMouseButtonDown(0))
		{
			Ray finger_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit finger_hit;
			if(Physics.Raycast(finger_ray, out finger_hit)){
				
				string type = string.Empty;
				
				if(finger_hit.collider.gameObject.name.Equals("dark_side"))
				{
					type = "dark";
				}
				else if(finger_hit.collider.gameObject.name.Equals("light_side"))
				{
					type = "light";
				}
				
				PlayerPrefs.SetString("side", type);
				Application.LoadLevel("ViewController");
            }
		}
	}
}
