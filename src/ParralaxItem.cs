/*
 * Moves the object along a direction picked once at start from the min/max ranges, reverses it
 * past local x ±1.8, and spins it.
 */
using UnityEngine;

class ParralaxItem : MonoBehaviour
{
	public Vector3 minDirection;
	public Vector3 maxDirection;
	public float scale = 10.0f;
	public Vector3 rotationAxis;
	public float rotationSpeed;
	private Vector3 direction;
	void Start()
	{
		direction = new Vector3(
			Random.Range(minDirection.x, maxDirection.x),
			Random.Range(minDirection.y, maxDirection.y),
			Random.Range(minDirection.z, maxDirection.z)
			);

	}
	void Update()
	{
		// The sign checks stop scale from flipping back each frame while the object is still past
		// the bound.
		if (transform.localPosition.x < -1.8f)
		{
			if (scale > 0.0f)
			{
				scale *= -1;
			}
		}
		else if (transform.localPosition.x > 1.8f)
		{
			if (scale < 0.0f)
				scale *= -1;
		}
		transform.position += direction * Time.deltaTime * scale;

		transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime);
	}
}
