/*
 * Drives the character's Animator from the running player's state. Start caches parameter hashes
 * and subscribes to the game-start event and to the player's jump, lane-change and slam events. If
 * the game is not yet initialized, the component stays disabled until onGameStart. Otherwise it
 * enters the pregame pose and starts a random idle loop, which onGameStart stops. Each Update
 * pushes the forward speed and its LerpAnimationSpeed conversion, changed state bools and a rotate
 * speed that decays while airborne. The static forceMoonWalk flag pins the idle choice to one
 * index.
 */
using System.Collections;
using UnityEngine;

public class BoltsieAnimator : MonoBehaviour
{
	public Animator m_animator;
	LerpAnimationSpeed speedAnimator;
	public float speed;
	public float converted;
	public RunnerPlayer player;
	Rigidbody body;
	public WheelCollider wheel;
	
	/// <summary>
	/// Hashes are computed once in Start so the per-frame Set calls skip string lookups; they must
	/// be filled before any event handler or Update runs.
	/// </summary>
	int runSpeedHash;
	int realSpeedHash;
	int rotateSpeedHash;
	int fallingHash;
	int groundedHash;
	int fingerDownHash;
	int smallJumpHash;
	int jumpHash;
	int leftHash;
	int rightHash;
	int pregameHash;
	int slammedHash;
	int slamContactHash;

	/// <summary>
	/// Last values sent to the Animator; setFalling and setControl compare against these so a
	/// parameter is only set when the source value changes.
	/// </summary>
	bool falling;
	bool grounded;
	bool fingerDown;
	bool slammed;
	float rotateSpeed;

	/// <summary>
	/// Static, so it applies to every instance; while true, idleAnimations always picks index 4
	/// instead of a random one.
	/// </summary>
	public static bool forceMoonWalk = false;

	public HandMaterialEventListener ofssetter;

	void Start() 
	{
		runSpeedHash 			= Animator.StringToHash("runSpeed");
		realSpeedHash 			= Animator.StringToHash("realSpeed");
		rotateSpeedHash 		= Animator.StringToHash("rotateSpeed");
		fallingHash		 		= Animator.StringToHash("Falling");
		groundedHash	 		= Animator.StringToHash("Grounded");
		fingerDownHash	 		= Animator.StringToHash("FingerDown");
		jumpHash 				= Animator.StringToHash("Jump");
		smallJumpHash 			= Animator.StringToHash("SmallJump");
		leftHash 				= Animator.StringToHash("Left");
		rightHash 				= Animator.StringToHash("Right");
		pregameHash 			= Animator.StringToHash("pregameanimate");
		slammedHash 			= Animator.StringToHash("slammed");
		slamContactHash 		= Animator.StringToHash("slamContact");
		
		body = player.gameObject.rigidbody;

		speedAnimator = gameObject.GetComponent<LerpAnimationSpeed>();

		// The pregame state only runs when Game is already initialized; otherwise the component
		// stays disabled until onGameStart.
		Game.gameStarted += onGameStart;
		// Disabling stops Update, but the C# event handlers subscribed below still fire, so jump,
		// lane and slam triggers reach the Animator even before the game starts.
		enabled = false;
		player.playerJumped += onPlayerJumped;
		player.laneWillChange += onLaneChange;
		player.slamEvent += onSlamdown;

		if (!Game.initialized) 
		{
			// Subscribed above already; removing it first keeps a single subscription.
			Game.gameStarted -= onGameStart;
			Game.gameStarted += onGameStart;
		}
		else 
		{
			enabled = true;
			m_animator.SetBool(pregameHash, true);
			StartCoroutine(idleAnimations());
		}
	}

	private void onLaneChange(bool left)
	{
		if (left)
			m_animator.SetTrigger(leftHash);
		else
			m_animator.SetTrigger(rightHash);
	}

	private void onGameStart()
	{
		ofssetter.Reset();

		// Ends the idleAnimations loop started in Start, so no idle trigger fires once play
		// begins.
		StopAllCoroutines();

		enabled = true;
		m_animator.SetBool(pregameHash, false);

	}

	private void onPlayerJumped(bool isMiniJump)
	{
		if (isMiniJump)
			m_animator.SetTrigger(smallJumpHash);
		else
			m_animator.SetTrigger(jumpHash);
	}
	
	private void setFalling()
	{
		
		// Mirrors three player flags into Animator bools, each one only on change.
		if (slammed != player.slammed)
		{
			slammed = player.slammed;
			m_animator.SetBool(slammedHash, slammed);
		}

		if (falling != player.falling) 
		{
			falling = player.falling;
			m_animator.SetBool(fallingHash, falling);
		}

		if (grounded != player.isGrounded) 
		{
			grounded = player.isGrounded;
			m_animator.SetBool(groundedHash, grounded);
		}
	}

	private void onSlamdown(WheelHit _hit)
	{
		m_animator.SetTrigger(slamContactHash);
	}
	
	private void setControl()
	{
		if (fingerDown != RunnerInput.controlDown) 
		{
			m_animator.SetBool(fingerDownHash, RunnerInput.controlDown);
			fingerDown = RunnerInput.controlDown;
		}
	}

	
	private IEnumerator idleAnimations()
	{
		while (true)
		{
			// Float Random.Range gives a pause of 2.5 to 6 seconds between idle changes.
			yield return new WaitForSeconds(Random.Range(2.5f, 6));

			// Integer Random.Range excludes the upper bound, so index is 0 to 4 and the forced
			// moonwalk value 4 is the last of the five.
			int index = Random.Range(0,5);
			
			if (forceMoonWalk) 
			{
				index = 4;
			}
			
			m_animator.SetInteger("idleAnimationIndex", index);
			m_animator.SetTrigger("idleAnimationChanged");

			// The hand listener gets the same index as the Animator so both switch to the same
			// idle variant.
			ofssetter.showHands(index);
		}
	}

	void Update() 
	{
		// While the body is kinematic, nothing is pushed and the cached bools keep their last
		// values.
		if (body.isKinematic) return;

		speed = RunnerPlayer.zVelocity;

		setFalling();
		setControl();

		converted = speedAnimator.SpeedToLength(speed);

		m_animator.SetFloat(runSpeedHash, converted);
		m_animator.SetFloat(realSpeedHash, speed);

		// In the air, rotateSpeed falls by 2 per second: from 3 it reaches 0 after 1.5 seconds and
		// is clamped there. On the ground it follows converted every frame.
		if (!grounded)
		{
			if (rotateSpeed > 0f)
			{
				rotateSpeed -= Time.deltaTime*2f;
				if (rotateSpeed < 0f) rotateSpeed = 0f;
			}
		}
		else
		{
			rotateSpeed = converted;
		}

		m_animator.SetFloat(rotateSpeedHash, rotateSpeed);
	}

	void OnDestroy()
	{
		CancelInvoke();
		Game.gameStarted -= onGameStart;
		player.slamEvent -= onSlamdown;

	}
}
