/*
 * Holds the named animator state frozen and sets its normalized time by hand, so it advances in
 * fps even steps over each cycle of speed seconds.
 */
using UnityEngine;

namespace syroren.PixelRender
{
[RequireComponent( typeof(Animator))]
public class QuantizeAnimation : MonoBehaviour
{
	public float	speed = 1.0f;
	public int		fps = 10;
	public string	animationName;

	private Animator _animator;
	private float _time = 0.0f;
	
	void Start()
	{
	
	}
	
	void OnEnable()
	{
		_animator = GetComponent<Animator>();
		_time = 0.0f;
	}
	
	void OnDisable()
	{
		_animator = null;
	}

	void Update()
	{
		_time += Time.deltaTime;

		if( _time > speed)
		{
			_time -= speed;
		}

		// For example, with speed 1, fps 10 and _time 0.37, 3.7 rounds to 4, giving a normalized
		// time of 0.4.
		float a = Mathf.Round( _time / speed * fps);
		
		a *= 1.0f/fps;
		
		_animator.Play( animationName, -1, a);
		_animator.speed = 0.0f;
	}
}
}
