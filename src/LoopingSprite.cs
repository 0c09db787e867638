using UnityEngine;


public class LoopingSprite : MonoBehaviour {
	

	public Renderer renderer;
	public Vector2 scrollSpeed;
	
	private Vector2 offset;


	// Update is called once per frame
	void Update () {

		offset += (scrollSpeed * Time.deltaTime);
		
		// C# % keeps the sign of the dividend, so negative speeds leave values in (-1, 0].
		offset.x = offset.x % 1.0f;
		offset.y = offset.y % 1.0f;
		
		// Moves negatives into [0, 1), e.g. -0.3 becomes 0.7, so the offset stays small and
		// precise.
		if (offset.x < 0.0f) offset.x += 1f;
		if (offset.y < 0.0f) offset.y += 1f;
		
		//output the looped offset value to the shader
		renderer.material.SetTextureOffset ("_MainTex", offset);

	}


}
