/*
 * Feeds curvature and distance values to shaders: global ones on Awake and per material through
 * setVectors. Once enable is called, each frame sets a global clip distance from the gap between
 * player and camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curver : MonoBehaviour
{
	private bool isRunning;
	public Shader clipShader;
	private List<Material> clippables;
	private float dist;
	
	void Awake()
	{
		Shader.SetGlobalVector("_QOffset", Game.curvature);
		Shader.SetGlobalFloat("_Dist", Game.distance);
	}
	
	public static void setVectors(Material _m)
	{
		if(_m == null) return;
		
		_m.SetVector("_QOffset", Game.curvature);
		_m.SetFloat("_Dist", Game.distance);
	}
	
	public void enable(RunnerPlayer _palyer)
	{
		isRunning = true;
	}
	
	void OnDestroy()
	{
		// Sets the clip distance to -1 when this object is destroyed.
		Shader.SetGlobalFloat("_Dist2", -1);
	}

	void updateClip()
	{
		//sabia noe tarkkaan kuinka pitkälle on hyvä laittaa alkumatka kuvaan..
		float d =  RunnerPlayer.zPosition + 1 - CameraFollowRunner.followCameraTransform.position.z; 
		// Only changes of more than 0.5 are pushed: a move from 10 to 10.3 keeps 10, a move to
		// 10.6 sets it.
		if(Mathf.Abs(d - dist) > 0.5f)
		{
			dist = d;
			Shader.SetGlobalFloat("_Dist2",dist);
		}
	}
	
	void Update()
	{
		if(!isRunning)
		{
			return;
		}
		
		updateClip();
	}
	
	public static Curver Create()
	{
		// Loads the "CurverObject" resource at the origin and returns its Curver.
		GameObject g = ResourcesHelper.LoadAndInstantiate("CurverObject",Vector3.zero,Quaternion.identity);
		return g.GetComponent<Curver>();
	}
}
