using UnityEngine;

public class Orbit2D : MonoBehaviour {

	public Transform pivotObject;
	public float distance;
	public Transform direction1;
	public float speed = 1;

	// Use this for initialization
	void Awake () {
	}

	// Update is called once per frame
	void Update () {

		// direction1 turns speed degrees per second about its own forward axis, and its right
		// vector is the orbit radius.
		direction1.Rotate(Vector3.forward, speed * Time.deltaTime, Space.Self);
		// Recomputed from the pivot each frame, so the position follows a moving pivot and error
		// does not build up.
		transform.position = pivotObject.position;
		transform.position += direction1.right * distance;
	}
}
