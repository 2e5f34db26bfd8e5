/*
 * Drives one yak enemy on a planet as a state machine that wanders, grazes, charges the player and
 * is knocked dizzy by collisions with other yaks. ChangeState is the single entry point: it resets
 * the smoke and the speed multiplier, plays the matching animation and starts one coroutine whose
 * loop runs only while the state still matches. Update recomputes the vector to the player each
 * frame, and the coroutines read it; it also pushes the yak forward in the moving states and
 * applies rotation and gravity in every state. Trigger contacts start hits on the player and
 * head-on crashes between yaks.
 */
using UnityEngine;
using System.Collections;

public class Yak : PlanetoidObject {
   

	// CONTROLS
    public Transform currentTarget;
    public YakStates state;

	// INTERNAL STATE
	protected bool accelerate;
	/// <summary>
	/// Unnormalized offset from this yak to currentTarget, refreshed at the start of every Update
	/// and read by the coroutines and the trigger handler.
	/// </summary>
	protected Vector3 towardsTarget;
	protected Vector3 currentForce;

	// CACHED REFERENCES
	protected Transform model;
        protected ParticleEmitter angrySmoke;

	// CONFIGURATION
	public float forwardForce = 600.0f;
	public float turnSpeed = 100.0f;
	public float closeRange = 5.0f;
    /// <summary>
    /// Sign, -1 or 1, of the turn direction passed to ForcedSmoothHeadingRotation each frame.
    /// </summary>
    protected float heading = 1;

    /// <summary>
    /// Force multiplier drawn from 0.9 to 1.1 at start and again on each state change, so yaks move
    /// at slightly different speeds.
    /// </summary>
    public float random_mod=1;

    public enum YakStates
    {
        Gracing,
        Wandering,
        Hunting,
        Hit,
        Dizzy
    }

	protected void Start() {			
		GameObject world = GameObject.Find("World");
		SetPlanet(world.transform);
		
		ConfigurePlanetoidObject();
		grounded = true;
		currentForce = Vector3.zero;
				
		currentTarget = GameObject.Find("Player").transform;
	    random_mod = Random.Range(0.9f, 1.1f);
        
        myTransform.localScale *=(1+ Random.Range(-0.1f, 0.1f));
        turnSpeed *= Random.Range(0.8f, 1.2f);
        model = myTransform.Find("Model");
        model.animation.Stop();
        
        rigidbody.collider.isTrigger = true;
        rigidbody.useGravity = false;

        angrySmoke = this.myTransform.Find("Chasing").GetComponent("ParticleEmitter") as ParticleEmitter;
        // ChangeState returns early if state already equals the requested value, so this starts
        // Wander only when the serialized state differs from Wandering; the enum's default value
        // is Gracing.
        ChangeState(Yak.YakStates.Wandering);
	}

    protected void ChangeState(YakStates newState)
    {
        if (state == newState)
            return;

        state = newState;
        angrySmoke.emit = false;
	    random_mod = Random.Range(0.9f, 1.1f);

        // Hit has no case here, so switching to it would only set the field and start no
        // coroutine.
        switch (state)
        {
            case YakStates.Gracing:
                model.animation.CrossFade("idle", 0.1f);
                StartCoroutine("Grace");
                break;

            case YakStates.Hunting:
                angrySmoke.emit = true;
                model.animation.CrossFade("run", 0.1f);
                StartCoroutine("HuntPlayer");
                break;

            case YakStates.Wandering:
                model.animation.CrossFade("run", 0.1f);
                StartCoroutine( Wander());
                break;

            case YakStates.Dizzy:
                model.animation.CrossFade("collide", 0.1f);
                StartCoroutine("Recovering");
                break;
        }
    }

    protected virtual IEnumerator Grace()
    {
        model.animation["run"].speed = 1;
		currentForce = Vector3.zero;
        rigidbody.velocity *=0.0f;
        yield return new WaitForSeconds(1.0f);

        // After the first second this checks every 0.25 s, and with no target close by it leaves
        // for Wandering half the time.
        while (state == YakStates.Gracing)
        {
			if (TargetInSight() && towardsTarget.magnitude < closeRange) {
                ChangeState(YakStates.Hunting);
			} else if (Random.value < 0.5f) {
                ChangeState(YakStates.Wandering);
			}
		    yield return new WaitForSeconds(0.25f);
        }
    }

    protected virtual IEnumerator Wander()
    {
        model.animation["run"].speed = 1;
        yield return new WaitForSeconds(1f);
        // The new heading is picked only after the one-second wait.
        heading = (Random.value < 0.5f) ? -1 : 1;

		while (state == YakStates.Wandering) {
			if (TargetInSight() && towardsTarget.magnitude < closeRange) {
                ChangeState(YakStates.Hunting);
			}
			// A 1% chance per 0.25 s check gives about 100 checks, roughly 25 s, of wandering on
			// average.
			if (Random.value < 0.01f) {
                ChangeState(YakStates.Gracing);
			}
            yield return new WaitForSeconds(0.25f);
		}
	}

    protected virtual IEnumerator HuntPlayer()
    {
        if (Random.value < 0.5f) {
            Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakShouts);
        }

		while(state == YakStates.Hunting) {
            if (grounded)
            {
                CheckSkid();
                float newHeading = Vector3.Dot(towardsTarget, planetTangent) > 0 ? 1 : -1;
                if (newHeading != heading)
                {
                    heading = newHeading;
                    Manager_AudioEffects.Instance.AudioEvent(this.gameObject, Manager_AudioEffects.AudioClips.YakSkids);
                }
                // With the default closeRange of 5, hunting starts under 5 units but stops only
                // beyond 7.5, so a target near the edge does not make the state flicker.
                if (towardsTarget.magnitude > closeRange * 1.5f)
                {
                    this.ChangeState(YakStates.Gracing);
                }
            }
            // Unlike the other loops, this runs every frame so the heading follows the target
            // closely.
            yield return 0;
		}
	}

    protected IEnumerator Recovering()
    {
        Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.BigDustCloud);
        yield return new WaitForSeconds(4f);
        ChangeState(YakStates.Wandering);
    }

    /// <summary>
    /// Plays a one-off hit animation without changing state; the Dizzy checks stop it from
    /// overriding the collide animation.
    /// </summary>
    protected IEnumerator Hit()
    {
        if (state == YakStates.Dizzy)
            yield break;

        model.animation.CrossFade("hit", 0.2f);
        yield return new WaitForSeconds(0.5f);

        if (state == YakStates.Dizzy)
            yield break;

        model.animation.CrossFade("run", 0.2f);
    }

    protected bool TargetInSight()
    {
        // towardsTarget is not normalized, so this tests distance times cosine: at 3 units the
        // angle's cosine must exceed 0.3, and below 0.9 units the test never passes.
        float dot = Vector3.Dot(myTransform.forward, towardsTarget);
        return dot > 0.9f;
    }

    protected void CheckSkid()
    {
        // accelerate records the current run speed, so the animation speed is written only when
        // the facing crosses the 0.25 threshold.
        bool closeToForwards = Mathf.Abs(myTransform.forward.z) > 0.25f;
        if (closeToForwards && !accelerate)
        {
            model.animation["run"].speed = 2;
            accelerate = true;
        }
        else if (accelerate && !closeToForwards)
        {
            model.animation["run"].speed = 1;
            accelerate = false;
        }
    }

	protected void Update() {
		UpdateReferenceSystem();
		
		towardsTarget = currentTarget.position - myTransform.position;
        switch(state)
        {
            case YakStates.Dizzy:
                // Keeps 99% of the velocity per frame, so the knockback fades while dizzy.
                rigidbody.velocity *= 0.99f;
                if (HasJustLanded())
                {
                    Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuHitLanding);
                    Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.BigDustCloud);
                }
                break;
            case YakStates.Wandering:
            case YakStates.Hunting:
                currentForce = myTransform.forward.normalized;
                // Scaled by deltaTime, for example 600 × 0.016 × 1 ≈ 9.6 per frame at 60 fps;
                // Gracing and Hit add no force.
                rigidbody.AddForce(random_mod * currentForce * forwardForce * Time.deltaTime);
                break;
        }
        Debug.DrawLine(transform.position, transform.position + towardsPlanetCenter, Color.black);
        Debug.DrawLine(transform.position, transform.position + planetTangent, Color.red);
        Debug.DrawLine(transform.position, transform.position + transform.forward * 10, Color.blue);

        if (TargetInSight())
        {
            Debug.DrawLine(transform.position, transform.position + towardsTarget, Color.green);
        }
        else
        {
            Debug.DrawLine(transform.position, transform.position + towardsTarget, Color.gray);
        }
		StandUpRotation();
		ForcedSmoothHeadingRotation(heading, turnSpeed);		
		ApplyGravity();
	}
	
	protected void Collide() {
        if(state == YakStates.Dizzy)
            return;

        Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakCollides);
		// Knocks the yak 5 units per second backwards and 15 away from the planet centre, then
		// clears grounded.
		rigidbody.velocity = -myTransform.forward.normalized * 5f - towardsPlanetCenter.normalized*15f;
		grounded = false;
        ChangeState(YakStates.Dizzy);
	}
	
	protected virtual void OnTriggerEnter(Collider other) {
        if(state == YakStates.Dizzy)
            return;

		// The player is hit only while hunting and facing it, and MessageHit receives the offset
		// as the push direction.
		if (other.gameObject.tag == "Player" && TargetInSight()
            && state == YakStates.Hunting) {
			StartCoroutine( Hit() );
			other.SendMessage("MessageHit", towardsTarget);
		}	

		// Yak: Collision detection w/Other Yaks using dot products determines which one is running in the opposite direction
		if (state == YakStates.Hunting
            && other.gameObject.tag == "Yak") {			
			
			Vector3 towardsOther = other.transform.position - myTransform.position;	
			
			// Dot products; am I facing towards other yak?
			float myDot = Vector3.Dot (towardsOther, myTransform.forward);
			
			// Am I facing towards the center of other yak?
			float theirDot = Vector3.Dot(-towardsOther, other.transform.forward);

            // Other yak and I are facing opposing directions
			if (myDot > 0 && theirDot > 0) {
                // Turns toward the other yak along the tangent before deciding whether they crash.
                heading = Vector3.Dot(towardsOther, planetTangent) > 0 ? 1 : -1;
                // Collide with other yak moving in an opposite direction fast enough
                if (other.rigidbody.velocity.sqrMagnitude > 25f)
                {
                    // A crash needs the other yak's speed above 5, since 25 is its square; both
                    // yaks go dizzy, and the Dizzy guard in Collide stops a second hit.
                    other.SendMessage("Collide");
				    Collide();   
                }
			}
		}
	}
}
