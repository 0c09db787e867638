using UnityEngine;

public class SimpleObjectPool : MonoBehaviour {

	public GameObject prefab;

	/// <summary>
	/// A new object made from prefab, placed under this pool.
	/// </summary>
	public GameObject GetObject()
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		return go;
	}
}
