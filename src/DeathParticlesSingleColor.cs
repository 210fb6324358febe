/*
 * Uses the same pooled scheme as the ball death effect, but each play sets the particles' start
 * color to the given color instead of a material. initPool must fill the pool first; with a null
 * or empty pool, execute does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeathParticlesSingleColor : MonoBehaviour 
{
	static string path = "Effects/DeathParticles/ParticlesSingleColor";
	static Queue<ParticleSystem> pool;

	static int maxParticles = 80;

	public static void clearPool()
	{
		pool = null;
	}


	public static void execute(Vector3 _position, Quaternion _rotation, Color32 _color)
	{
		getNext (_position, _rotation, _color);
	}


	public static void initPool(int count)
	{
		pool = new Queue<ParticleSystem> ();

		GameObject[] _list = ResourcesHelper.LoadAndInstantiateMany (path, count);

		foreach (GameObject _go in _list) 
		{
			ParticleSystem _particle = _go.GetComponent<ParticleSystem>();
			_particle.maxParticles = maxParticles;

			pool.Enqueue(_particle);
		}
	}


	void OnDestroy()
	{
		// Destroying any instance clears the static pool for every caller.
		clearPool ();
	}


	static void getNext(Vector3 _position, Quaternion _rotation, Color32 _color)
	{
		if(pool != null && pool.Count > 0)
		{
			ParticleSystem _current = pool.Dequeue();
			_current.transform.position = _position;
			_current.transform.rotation = _rotation;
			_current.startColor = _color;
			if(!_current.gameObject.activeSelf)
			{
				_current.gameObject.SetActive(true);
				_current.Play();
			}
			else
				_current.time = 0;
			// The effect moves to the back of the queue; if all are playing, the oldest restarts
			// at time zero.
			pool.Enqueue(_current);
		}
	}
}
