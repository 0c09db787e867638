/*
 * Every frame, even in the editor, the attached camera is forced to orthographic, with a
 * half-height of Screen.height/2 world units, so one unit spans one pixel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrthographicSetup : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		Debug.LogWarning("Camera set to orthographic and it's size adjusted to closer match pixel usage (FYI this is NOT neccesary for using ScreenPlacement, you can even use a perspective camera).");
		GetComponent<Camera>().orthographic = true;
		GetComponent<Camera>().orthographicSize = Screen.height/2;
	}
}
