using UnityEngine;

/// <summary>
/// The blade's trail; its renderer takes startColor, which init_ViewController sets from the saber item.
/// </summary>
public class saberTrail : MonoBehaviour {

	public Color startColor = Color.white;

	// Update is called once per frame
	void Update () {
		GetComponent<Renderer>().material.color = startColor;
	}
}
