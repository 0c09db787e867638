using UnityEngine;

public class MoveCollisionClose : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log (" TRIGGERRR CLOSE _____ ");


		// Every object reaching this trigger is removed and costs points, unless move_perfect_zone
		// is absent from the scene.
		Destroy(other.gameObject);
		GameObject go_perfect_zone = GameObject.Find ("move_perfect_zone");

		if(go_perfect_zone != null) {
			MoveCollisionPerfect move_perfect_collision = go_perfect_zone.GetComponent<MoveCollisionPerfect>();
			move_perfect_collision.SendLostGame();
		}
	}
}
