using UnityEngine;
using System.Collections;

namespace SciFiArsenal{
	public class SciFiLoopScript : MonoBehaviour {
		public GameObject chosenEffect;
		public float  loopTimeLimit = 2.0f;

		void Start () {
			PlayEffect ();
		}

		public void PlayEffect(){
			StartCoroutine ("EffectLoop");
		}

		// Loop the prefab effect and destroy it on pre-defined time limit
		IEnumerator EffectLoop () {
			GameObject effectPlayer = Instantiate (chosenEffect, transform.position, transform.rotation);
			yield return new WaitForSeconds (loopTimeLimit);
			Destroy (effectPlayer);
			// Restarting here makes the loop endless; only one spawned copy exists at a time, each
			// for loopTimeLimit seconds.
			PlayEffect ();
		}
	}
}
