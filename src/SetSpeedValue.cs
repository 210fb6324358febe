/*
 * Each frame feeds the Animator the player's forward speed and its LerpAnimationSpeed conversion,
 * and sets OnAir from the wheel's ground contact. OnAir is forced false while the player is
 * dropDead and above a height of -1.1.
 */
using UnityEngine;

public class SetSpeedValue : MonoBehaviour 
{

	public float speed;
	public float converted;

	public Animator anim;

	LerpAnimationSpeed lerp;

	public bool onAir;
	public WheelCollider wheel;

	RunnerPlayer player;
	
	void Start() 
	{
		player = gameObject.GetComponentInParent<RunnerPlayer>();

		lerp = gameObject.GetComponent<LerpAnimationSpeed>();
	}

	
	void Update() 
	{
		speed = RunnerPlayer.zVelocity;

		converted = lerp.SpeedToLength(speed);

		anim.SetFloat("runSpeed", converted);
		anim.SetFloat("realSpeed", speed);

		if (player.dropDead && transform.position.y > -1.1f)
		{
			anim.SetBool("OnAir", false);
		}
		else
		{
			anim.SetBool("OnAir", !wheel.isGrounded);
		}
	}


}
