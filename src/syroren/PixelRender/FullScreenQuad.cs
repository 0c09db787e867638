/*
 * Draws the material on a quad that is rebuilt on every render to fill the current camera's view
 * at a depth of farClipPlane * zScale. It always draws in the editor, and in play mode only when
 * renderWhenPlaying is set. Cameras whose culling mask excludes this object's layer are skipped.
 * One mesh, created in Awake as hidden and unsaved, is reused for every draw.
 */
using UnityEngine;

namespace syroren.PixelRender
{
[ExecuteInEditMode]
public class FullScreenQuad : MonoBehaviour
{
	public Material	material;
	public bool		renderWhenPlaying;
	public float	zScale = 1.0f;
	
	private Mesh _mesh;

	void Awake()
	{
		_mesh = new Mesh();
		_mesh.hideFlags = HideFlags.HideAndDontSave;
	}

	void Start ()
	{
	
	}

	void OnRenderObject()
	{
		Camera camera = Camera.current;

		if(    (Application.isPlaying && !renderWhenPlaying)
			|| material == null
			|| (camera.cullingMask & (1 << gameObject.layer)) == 0)
		{
			return;
		}

		int w = camera.pixelWidth;
		int h = camera.pixelHeight;
		// A zScale of 1 puts the quad on the far plane, and 0.5 puts it at half that distance from
		// the camera.
		float z = camera.farClipPlane * zScale;

		Vector3 bl = camera.ScreenToWorldPoint( new Vector3( 0, 0, z));
		Vector3 br = camera.ScreenToWorldPoint( new Vector3( w, 0, z));
		Vector3 tr = camera.ScreenToWorldPoint( new Vector3( w, h, z));
		Vector3 tl = camera.ScreenToWorldPoint( new Vector3( 0, h, z));

		Vector2 blu = new Vector2( 0, 0);
		Vector2 bru = new Vector2( 1, 0);
		Vector2 tru = new Vector2( 1, 1);
		Vector2 tlu = new Vector2( 0, 1);

		_mesh.vertices	= new Vector3[]{ bl, br, tr, tl};
		_mesh.uv		= new Vector2[]{ blu, bru, tru, tlu};
		// Two triangles, bl-br-tr and tr-tl-bl, share the bl–tr diagonal.
		_mesh.triangles	= new int[]{ 0, 1, 2, 2, 3, 0};
		_mesh.RecalculateBounds();		

		material.SetPass(0);
		// The vertices are already in world space, so the mesh is drawn with an identity transform
		// using the material's first pass.
		Graphics.DrawMeshNow( _mesh, Vector3.zero, Quaternion.identity, 0 );
	}
	
}
}
