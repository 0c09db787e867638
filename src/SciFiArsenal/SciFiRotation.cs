/*
 * Spins the object each frame at rotateVector degrees per second, about its own axes or the world
 * axes as rotateSpace selects.
 */
using UnityEngine;

namespace SciFiArsenal{
	public class SciFiRotation : MonoBehaviour {
		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;
		public spaceEnum rotateSpace;
		public enum spaceEnum {Local, World};

		void Start () {
		
		}
	
		void Update () {
		    if (rotateSpace == spaceEnum.Local){
				// Scaling by deltaTime keeps the rate independent of frame rate.
				transform.Rotate(rotateVector * Time.deltaTime);
			}
			if (rotateSpace == spaceEnum.World){
				transform.Rotate(rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
