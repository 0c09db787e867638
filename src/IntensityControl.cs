/*
 * Shows a slider from 0.25 to 4 and copies its value each frame into the skybox material's
 * _Exposure.
 */
using UnityEngine;

public class IntensityControl : MonoBehaviour {

	float exposure = 1.0f;

	void Update () {
	RenderSettings.skybox.SetFloat("_Exposure", exposure);
	}

	void OnGUI () {
	
	GUILayout.BeginVertical(GUILayout.Width(150f));
	
	GUILayout.Label("Intensity");
	exposure = GUILayout.HorizontalSlider(exposure, 0.25f, 4f);
	
	GUILayout.EndVertical();
	
	}
}
