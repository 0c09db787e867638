/*
 * Destroys objects that enter this object's trigger, logs collisions, and counts a swing cooldown
 * down by frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollisionHandler_easy : MonoBehaviour {

	private float swingCooldown;//1 second boundary

	MovesController m_Manager;

	void Start()
	{
		m_Manager = GetComponent<MovesController>();
	}
	// Update is called once per frame
	void Update ()
	{	
		// Counts down in seconds with no clamp, so it keeps going negative once it has run out.
		swingCooldown -= Time.deltaTime;
	}

	void OnCollisionEnter(Collision col) 
	{
		Debug.Log(" You just hit " );
	}

	void OnTriggerEnter(Collider other)
	{
		Destroy (other.gameObject);
	}

	void OnTriggerEnter() 
	{
		Debug.Log(" triggggger " );


		swingCooldown -= Time.deltaTime;
	}
	
	private void createAndPlaySound(string str_sound)
	{
		//cooldown
		swingCooldown = 0.4f;
		
		AudioSource au =	gameObject.AddComponent<AudioSource>();
		au.clip = (Resources.Load(str_sound) as AudioClip);
		au.Play();
	}
	
}
