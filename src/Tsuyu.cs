/*
 * Drives the player character on a planetoid. Each Update reads touch and tilt input and runs the
 * behaviour for the current state. It then applies steering, jumps and air jumps, a push along the
 * tangent, upright and heading rotation, and gravity. ChangeState is the single place where states
 * switch: it starts animations, sounds and effects, and it shuts down the music loop when leaving
 * Playing. Other objects act on the player through messages: MessageHit costs a life,
 * Message_Dizzy starts a timed Dizzy coroutine, and Message_PlanetoidCompleted sends the player
 * off the scene. EnterScene and LeaveScene use an autopilot that ignores input.
 */
using UnityEngine;
using System.Collections;

public class Tsuyu : PlanetoidObject {

	
	/// <summary>
	/// Multiplied by the unit push direction and Time.deltaTime each frame in Update.
	/// </summary>
	float forwardForce = 350f; // forward force (pushes forward) (smooth)
	float jumpForceUp = 20f; // up force (jump height) (the-higher-the-vertical-speed-the-higher-the-jump)
	float jumpForceForward = 10f;
	/// <summary>
	/// Passed to ForcedSmoothHeadingRotation every frame.
	/// </summary>
	private float turnSpeed = 6f; // how long does Tsuyu take to turn?
	/// <summary>
	/// Each accepted MessageHit outside EnterScene, LeaveScene and Hit removes one life; at 0,
	/// gravity is switched off.
	/// </summary>
	private int lifes = 3;
	/// <summary>
	/// Either +1 or -1: the side of planetTangent the player faces and is pushed toward.
	/// </summary>
	private float heading = 1f;
	private int texLimit;
	/// <summary>
	/// A hit sets this to 1, and it decays by 0.25 per second, so further hits are ignored for
	/// about 4 seconds.
	/// </summary>
	private float invulnerable;
	
	/// <summary>
	/// Receives the music start and stop messages; Message_SetEcosystem can replace the object
	/// found at start.
	/// </summary>
	GameObject ecosystem;
	
	private float headingRecord;
	/// <summary>
	/// Records whether the run clip is sped up for a turn, so its speed is set only when turning
	/// starts or stops.
	/// </summary>
	private bool accelerate;
	
	private Vector3 currentForce = Vector3.zero;

	private float extraPush;
	private bool push;
	/// <summary>
	/// While true, input is ignored and Update steers toward a fixed point chosen by the current
	/// state.
	/// </summary>
	private bool autoPilot;
	/// <summary>
	/// True while grounded and facing more than 120 degrees away from the wanted direction (dot
	/// below -0.5); it picks a backjump over a normal jump.
	/// </summary>
	private bool turning;
	
	public enum PlayerStates {
		EnterScene,
		LeaveScene,
		Idle,
		Running,
		JumpingA,
		JumpingB,
		BackjumpA,
		BackjumpB,
		DoubleJumpA,
		DoubleJumpB,
		Hit,
		Playing,
		Dizzy,
		Null,
	}
	
	public PlayerStates state;
	
	Transform model;
	ParticleEmitter chantParticles;
	GameObject cameras;
	GameObject pauseButton;
	
	
	// iPhone controls
	private float tap_start;
	private float last_delta;
	private float last_orientation_mod;
	
	/// <summary>
	/// Restored on every grounded frame and spent by the single air jump.
	/// </summary>
	private bool double_jump_available;
	/// <summary>
	/// Holds an air jump pressed during the first half of backjumpA so that it fires on a later
	/// frame.
	/// </summary>
	private bool double_jump_later;

	private float smoothVolume = 0.35f;
	
	void Start () {
		
		gravityAcceleration = 2000f;
		
		Input.compensateSensors = true;
		
		ConfigurePlanetoidObject();
		
		heading = 1f;
		push = false;
		last_delta = 0f;
		last_orientation_mod = 1f;
		
		double_jump_available = true;

		model = transform.Find("Model");
		model.animation.Stop();
		
		Transform chant_tr = transform.Find("Chant");
		chantParticles = chant_tr.particleEmitter;
		ecosystem = GameObject.Find("Ecosystem");
		cameras = GameObject.Find("Cameras");
		pauseButton = GameObject.Find("Pause_Button");

		
		// The state is set to Null first so that ChangeState's early return for an unchanged state
		// cannot skip the EnterScene setup.
		state = PlayerStates.Null;
		ChangeState(PlayerStates.EnterScene);
	}
	
	void ChangeState(PlayerStates newState) {
		// Asking for the current state does nothing, so its animation or sound is never restarted.
		if(state == newState) return;

		// Stop current Loops before moving to the new state
		if(state == PlayerStates.Playing) {
			// Leaving Playing is the only state that needs exit work: the audio loop, the
			// ecosystem music and the chant particles all stop.
			SendMessage("Message_StopAudioLoop");
			ecosystem.SendMessage("StopMusic");
			chantParticles.emit = false;
		}

		// Change to State
		state = newState;
		
		switch (state) {
			case PlayerStates.EnterScene: {
				// Entry starts at a fixed point, and Update's EnterScene case moves the player in
				// until z drops below 0.25.
				transform.position = new Vector3(0f,1f,15f);
				model.animation.CrossFade("run", 0.2f);
				rigidbody.constraints = RigidbodyConstraints.None;
				break;				
			}
			case PlayerStates.LeaveScene: {
				cameras.SendMessage("Message_FollowTarget", false);
				// Unlocks the z axis that arrival froze, so the exit path toward z = -13 can move
				// the player off the play plane.
				rigidbody.constraints = RigidbodyConstraints.None;
				model.animation.CrossFade("run", 0.2f);
				break;
			}
			
			case PlayerStates.Idle: {
				model.animation.CrossFade("idle", 0.2f);
				break;
			}
			case PlayerStates.Running: {
				currentForce = Vector3.zero;
				model.animation.CrossFade("run", 0.2f);
				break;
			}
			case PlayerStates.JumpingA: {
				// audio
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuJumpForwards);
				model.animation.CrossFade("jumpA", 0.2f);
				break;
			}
			case PlayerStates.JumpingB: {
				model.animation.CrossFade("jumpB", 0.2f);
				break;
			}
			case PlayerStates.DoubleJumpA: {
				// audio
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuJumpBackwards);
				Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.DoubleJump);
				model.animation.CrossFade("doublejumpA", 0f);
				break;
			}
			case PlayerStates.DoubleJumpB: {
				model.animation.CrossFade("doublejumpB", 0.2f);
				break;
			}
			case PlayerStates.BackjumpA: {
				// audio
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuJumpBackwards);
				
				model.animation.CrossFade("backjumpA", 0.2f);
				break;
			}
			case PlayerStates.BackjumpB: {
				model.animation.CrossFade("backjumpB", 0f);
				break;
			}
			case PlayerStates.Hit: {
				currentForce = Vector3.zero;
				model.animation.CrossFade("hit", 0.2f);
				break;
			}
			case PlayerStates.Playing: {
				SendMessage("Message_StartAudioLoop");
				ecosystem.SendMessage("StartMusicAt", transform.position);
				model.animation.CrossFade("play", 0.2f);
				chantParticles.emit = true;
				break;
			}
			case PlayerStates.Dizzy: {
				currentForce = Vector3.zero;
				model.animation.CrossFade("cry", 0.2f);
				break;
			}
		}
	}

	/// <summary>
	/// Keyboard mapping: arrow keys steer, up jumps only on the frame it is pressed, and holding
	/// down sings.
	/// </summary>
	private void PCInput(ref bool right, ref bool left, ref bool jump, ref bool sing) {
		right = Input.GetKey("right");
		left = Input.GetKey("left");

		jump = Input.GetKeyDown("up");
		sing = Input.GetKey("down");
		
		PCPausa();
	}
	
	private void iPhoneInputAccelerometers(ref bool right, ref bool left, ref bool jump, ref bool sing) {
		// jump
		for(int i = 0; i < Input.touchCount; i++) {
			// Touches on the left half of the screen sing. On the right half, a new touch jumps,
			// except in the top-right corner (right 16.5%, top 12.5%), which presses pause
			// instead.
			Touch t = Input.touches[i];
			// sing
			if(t.position.x < Screen.width/2) {
				sing = true;
			} else {
				if(t.position.x > Screen.width*0.835f) {
					if(t.position.y > Screen.height - Screen.height * 0.125f) {
						pauseButton.SendMessage("Message_Clicked");
						continue;
					}
				}
				if(t.phase == TouchPhase.Began) {
					jump = true;
				}
			}
		}
		
		float accelX = Mathf.Clamp(Input.acceleration.x, -1f, 1f);
		float accelY = Mathf.Clamp(Input.acceleration.y, -1f, 1f);
		float accelZ = Mathf.Clamp(Input.acceleration.z, -1f, 1f);
		
		// Tilt angle in degrees; for example, x = -0.2, y = 0, z = -0.98 gives about 11.5, which
		// steers left.
		float x = Mathf.Atan2(-accelX, Mathf.Sqrt (accelY*accelY+accelZ*accelZ)) * Mathf.Rad2Deg;
		
		// Singing turns off tilt steering; within ±6.5 degrees, neither direction is set.
		if(sing) return;

		if(x > 6.5f)
			left = true;
		else if(x < -6.5f)
			right = true;
	}
	
	private void PCPausa() {
		// The same top-right pause region as the touch check, used here for a mouse click.
		if(Input.GetMouseButtonDown(0))
		if(Input.mousePosition.x > Screen.width*0.835f)
		if(Input.mousePosition.y > Screen.height - Screen.height * 0.125f) {
			pauseButton.SendMessage("Message_Clicked");
		}
	}
	
	void Update() {

		UpdateReferenceSystem();

		// Get commands
		bool right = false;
		bool left = false;
		bool jump = false;
		bool sing = false;
		
		if(Input.GetKeyDown(KeyCode.Escape))
			pauseButton.SendMessage("Message_Clicked");
		
		iPhoneInputAccelerometers(ref right, ref left, ref jump, ref sing);
		
		// Update state
		switch (state) {
			case PlayerStates.Idle: {
				// Idle, Dizzy and Playing each remove 10% of the velocity every frame, so the
				// player coasts to a stop.
				rigidbody.velocity *= 0.9f;
				break;
			}
			case PlayerStates.Dizzy: {
				heading = 1f;
				rigidbody.velocity *= 0.9f;
				// Dizzy and Playing force the heading to +1 and the tangent to -Vector3.forward,
				// whatever the input.
				planetTangent = -Vector3.forward;
				break;
			}
			case PlayerStates.Playing: {
				heading = 1f;
				rigidbody.velocity *= 0.9f;
				planetTangent = -Vector3.forward;
				if(!sing) 
					ChangeState(PlayerStates.Idle);
				break;
			}				
			case PlayerStates.Hit: {
				// On 10% of frames in Hit, the heading is re-rolled, and it flips on half of those
				// rolls.
				if(Random.value < 0.1) {
					heading = Random.value < 0.5 ? 1f : -1f;
				}
				if(HasJustLanded()) {
					Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuHitLanding);
					Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.BigDustCloud);
					ChangeState(PlayerStates.Idle);
				}
				break;
			}
			case PlayerStates.EnterScene: {
				autoPilot = true;
				heading = 1f;
				// The tangent points at (0, 15, 0), so the push moves the player toward that
				// point; autopilot also adds the z component of the player's facing.
				Vector3 tangent = new Vector3(0f, 15f, 0f) - transform.position;
				planetTangent = tangent;
				push = true;
				
				// Arrival: once z falls below 0.25, the player is stopped, snapped to z = -1 and
				// held on that plane for play.
				if(myTransform.position.z < 0.25f) {
					ChangeState(PlayerStates.Idle);
					autoPilot = false;
					rigidbody.velocity = Vector3.zero;
					myTransform.position =  new Vector3(myTransform.position.x, myTransform.position.y, -1f);
					rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
				}
				break;				
			}
			case PlayerStates.LeaveScene: {
				autoPilot = true;
				heading = 1f;
				Vector3 tangent = new Vector3(0f, 0f, -13f) - myTransform.position;
				planetTangent = tangent;
				push = true;
				break;				
			}
			default: {
				// Running, all jump states and Null fall back to Idle whenever the player is
				// grounded; Running is re-entered below if a direction is pushed.
				if(grounded && state != PlayerStates.Idle)
					ChangeState(PlayerStates.Idle);
				break;
			}
		}

		if(!autoPilot) {	
			if(HasJustLanded()) {
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuJumpLanding);
				Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.MediumDustCloud);
			}
			
			if(state != PlayerStates.Playing && grounded && sing) {
				ChangeState(PlayerStates.Playing);
				push = false;
			}
			
			if(right && !left) {
				// Reversing direction takes 0.9 times localForward off the velocity before the
				// heading flips.
				if(heading == -1) {
					rigidbody.velocity -= localForward * 0.9f;
				}
				heading = 1f;
				push = true;
			} else if(left && !right) {
				if(heading == 1f) {
					rigidbody.velocity -= localForward * 0.9f;
				}
				heading = -1f;
				push = true;
			} else {
				push = false;
			}
			
			if(grounded) {
				double_jump_available = true;
				// turning is recomputed only on the ground, so in the air it keeps its last
				// grounded value.
				turning = Vector3.Dot(myTransform.forward, heading * planetTangent) < -0.5f;
				
				//update current ground state
				if(push) {
					ChangeState(PlayerStates.Running);
				}
				
				// JUMP!
				if(jump && state != PlayerStates.Hit) {
					// The player is marked airborne at once, without waiting for the ground check.
					grounded = false;
					if(!turning) {
						ChangeState(PlayerStates.JumpingA);
						
						// A standing jump goes straight up with localForward as a small drift. A
						// running jump also adds jumpForceForward along the heading: 20 up and 10
						// forward with the defaults.
						if(!push) {
							rigidbody.velocity = localForward - towardsPlanetCenter.normalized * jumpForceUp;
						} else {
							rigidbody.velocity = -towardsPlanetCenter.normalized * jumpForceUp + heading * planetTangent.normalized * jumpForceForward;
						}
						
					} else {
						// A jump while turning becomes a backjump, and its velocity follows the
						// new heading, so the player keeps going the chosen way.
						ChangeState(PlayerStates.BackjumpA);
						
						// keep going forward - swap
						rigidbody.velocity = heading * planetTangent.normalized * jumpForceForward - towardsPlanetCenter.normalized * jumpForceUp;
					}
				}
			} else {		
				// update current air state
				// FALL!
				if(myTransform.InverseTransformDirection(localUpward).y <= 0) {
					// When localUpward, expressed in the player's own axes, has y at or below
					// zero, the A halves of the jumps hand over to their B halves.
					if(state == PlayerStates.JumpingA) {
						ChangeState(PlayerStates.JumpingB);
					} else if(state == PlayerStates.DoubleJumpA) {
						ChangeState(PlayerStates.DoubleJumpB);
					}
				}
				
				// Double jump check
				if(double_jump_later == true || (double_jump_available && jump)) {
					// A stored request fires later even without a new press. During the first half
					// of backjumpA, the press is only stored; after that, a backjump turns into
					// JumpingA instead of DoubleJumpA.
					if(state == PlayerStates.BackjumpA && model.animation["backjumpA"].normalizedTime < 0.5f) {
						double_jump_later = true;
					} else {
						double_jump_later = false;
						double_jump_available = false;
						if(state == PlayerStates.BackjumpA) {
							ChangeState(PlayerStates.JumpingA);
						} else {
							ChangeState(PlayerStates.DoubleJumpA);
						}
						
						// An air jump rises at 0.8 of jumpForceUp (16 with the default) plus
						// localForward.
						rigidbody.velocity = localForward - towardsPlanetCenter.normalized * jumpForceUp * 0.8f;
					}
				}
			}		
		}
		//--Rigidbodies
		if(push) {
			// The force direction is the unit tangent, signed by heading.
			currentForce = heading * planetTangent.normalized;
			
			if(turning && !accelerate) {
				// The run clip plays at 1.5 speed while turning and at 1 once the turn ends.
				model.animation["run"].speed = 1.5f;
				accelerate = true;
			} else if(accelerate && !turning) {
				model.animation["run"].speed = 1f;
				accelerate = false;
			}
			
			if(autoPilot) {
				currentForce += new Vector3(0f, 0f, transform.forward.z);
			}
			rigidbody.AddForce(currentForce * forwardForce * Time.deltaTime);
		}
		
		StandUpRotation();
		ForcedSmoothHeadingRotation(heading, turnSpeed);
		
		ApplyGravity();

		invulnerable = invulnerable > 0f ? invulnerable - Time.deltaTime * 0.25f : 0f;
		
		// debug	
		Debug.DrawLine(transform.position, transform.position + transform.forward, Color.red);
		Debug.DrawLine(transform.position, transform.position + localForward, Color.red);
	}
	
	IEnumerator Dizzy(float time) {
		// The Dizzy state lasts for the given time, but it returns to Idle only if nothing else
		// changed the state meanwhile; autopilot is cleared either way.
		ChangeState(PlayerStates.Dizzy);
		
		yield return new WaitForSeconds(time);
		
		autoPilot = false;
		push = true;
		if(state == PlayerStates.Dizzy)
			ChangeState(PlayerStates.Idle);
	}
	
	void MessageHit(Vector3 from) {
		// Hits during invulnerability are ignored. Any other call, even in EnterScene, LeaveScene
		// or Hit, restarts the one-unit invulnerable window.
		if(invulnerable > 0f) return;
		invulnerable = 1f;
		
		switch (state) {
			case PlayerStates.EnterScene:
			case PlayerStates.LeaveScene:
			case PlayerStates.Hit:
				break;
			default: {
				double_jump_available = false;
				lifes--;
				grounded = false;
				ChangeState(PlayerStates.Hit);
				
				// With no lives left, gravity is turned off, so the knockback below carries the
				// player away from the planet.
				if(lifes == 0) {
					gravityAcceleration = 0f;
				}
				// Knockback: 10 units away from the hit direction plus 30 away from the planet
				// centre.
				rigidbody.velocity = -from.normalized * 10f - towardsPlanetCenter.normalized * 30f;
				Manager_Game.Instance.PlayerHit(lifes);

				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuHit);
				Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.Hit);
				break;
			}
		}
	}
	
	void Message_PlanetoidCompleted() {
		ChangeState(PlayerStates.LeaveScene);
	}
	
	void Message_SetEcosystem(GameObject go) {
		ecosystem = go;
	}
	
	void Message_Dizzy(float time) {
		// Only Idle, Playing and Running can become dizzy; autopilot blocks input until the Dizzy
		// coroutine ends.
		if(state == PlayerStates.Idle || state == PlayerStates.Playing || state == PlayerStates.Running) {
			StartCoroutine(Dizzy(time));
			push = false;
			autoPilot = true;
		}
	}
	
	void Message_SetEnabled(bool status) {
		// Disabling the component stops Update from running.
		enabled = status;
	}
	
}
