/*
 * Dims the attached Light linearly to zero over life seconds, starting from the intensity Start
 * records, then destroys the object if killAfterLife is set.
 */
using UnityEngine;

namespace SciFiArsenal{
	public class SciFiLightFade : MonoBehaviour {
		private Light li;
		private float initIntensity;
		[Header("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true; 

		void Start () {
			if (gameObject.GetComponent<Light>()) {
				li = gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
			} else {
				print ("No light object found on " + gameObject.name);
			}
		}

		void Update () {
			if (gameObject.GetComponent<Light>()) {
				// E.g. intensity 2 and life 0.2: it loses 10 per second, reaching zero after 0.2
				// s.
				li.intensity -= initIntensity * (Time.deltaTime / life);
				if(killAfterLife && li.intensity <= 0){
					Destroy(gameObject);
				}
			}
		}
	}
}
