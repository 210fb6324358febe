/*
 * Keeps a static pool of ball death particle effects and plays the next one at a given pose, using
 * the currently selected ball's material. initPool must run before execute; until then, or after
 * clearPool, execute does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallDeathParticles : MonoBehaviour  
{
	static string path = "Effects/DeathParticles/BallDeathParticles";
	static Queue<ParticleSystem> pool;

	static int maxParticles = 80;

	public static void clearPool()
	{
		pool = null;
	}


	public static void execute(Vector3 _position, Quaternion _rotation)
	{
		getNext (_position, _rotation);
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
		// Destroying any instance empties the shared pool for all callers.
		clearPool ();
	}

	
	static void getNext(Vector3 _position, Quaternion _rotation)
	{
		if(pool != null && pool.Count > 0)
		{
			ParticleSystem _current = pool.Dequeue();
			_current.transform.position = _position;
			_current.transform.rotation = _rotation;
			_current.renderer.material = GearInventory.Instance.ball.currentSelected.material;

			if(!_current.gameObject.activeSelf)
			{
				_current.gameObject.SetActive(true);
				_current.Play();
			}
			else
				_current.time = 0;

			// The effect is requeued at the back, so effects rotate; when every one is busy, the
			// oldest is restarted from time zero.
			pool.Enqueue(_current);
		}
	}
}
