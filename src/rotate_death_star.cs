using UnityEngine;

public class rotate_death_star : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 4 degrees per second about Y, independent of frame rate, so a full turn takes 90
        // s.
        transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f) * 4f * Time.deltaTime);
    }
}
