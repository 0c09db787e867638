/*
 * Rotates this object from mouse movement and smooths each axis toward its target angle.
 */
using UnityEngine;

public class MouseLookScript : MonoBehaviour {
	
	[HideInInspector]
	private float xRotation;
	
	[HideInInspector]
	private float yRotation;
	
	[HideInInspector]
	private float currentXRotation;
	
	[HideInInspector]
	private float currentYRotation;
	
	[HideInInspector]
	private float xRotationV;
	
	[HideInInspector]
	private float yRotationV;
	
	private float lookSensitivity = 3.5f;
	private float lookSmoothDamp = 0.1f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Update ()
	{
		// Subtracting Mouse Y makes upward movement tilt the view up, and Mouse X turns it
		// sideways.
		xRotation -= Input.GetAxis ("Mouse Y") * lookSensitivity;
		yRotation += Input.GetAxis ("Mouse X") * lookSensitivity;
		// Only pitch is clamped, so the view cannot flip past straight up or down, while yaw grows
		// freely.
		xRotation = Mathf.Clamp (xRotation, -90, 90);
		
		// SmoothDamp keeps each axis's velocity in its V field between frames.
		currentXRotation = Mathf.SmoothDamp (currentXRotation, xRotation, ref xRotationV, lookSmoothDamp);
		currentYRotation = Mathf.SmoothDamp (currentYRotation, yRotation, ref yRotationV, lookSmoothDamp);
		
		transform.rotation = Quaternion.Euler (currentXRotation, currentYRotation, 0);
	}
}
