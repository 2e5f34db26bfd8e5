/*
 * A body on the planet: keeps its reference system (towards the centre, the tangent in the x-y
 * plane and the velocity split along both), stands it up, turns it to its heading and pulls it to
 * the surface, where it is grounded.
 */
using UnityEngine;

public class PlanetoidObject : MonoBehaviour {

	public float gravityAcceleration = 2000f;

	protected Transform planet;
	protected float planetRadius;
	protected Transform myTransform;
	protected bool grounded;
	protected Vector3 towardsPlanetCenter;
	protected Vector3 planetTangent;
	protected Vector3 localForward;
	protected Vector3 localUpward;

	private bool wasGrounded;
	private bool justLanded;

	// The planet is the "World" object, a sphere whose radius is half its scale.
	public static Transform FindPlanet() {
		return GameObject.Find("World").transform;
	}

	public static float RadiusOf(Transform planet) {
		return planet.localScale.x * 0.5f;
	}

	protected void Awake() {
		SetPlanet(FindPlanet());
	}

	public void SetPlanet(Transform newPlanet) {
		planet = newPlanet;
		planetRadius = RadiusOf(planet);
	}

	protected void ConfigurePlanetoidObject() {
		myTransform = transform;
		wasGrounded = grounded;
		UpdateReferenceSystem();
	}

	protected void UpdateReferenceSystem() {
		towardsPlanetCenter = planet.position - myTransform.position;
		planetTangent = Vector3.Cross(Vector3.forward, towardsPlanetCenter).normalized;
		localForward = Vector3.Project(rigidbody.velocity, planetTangent);
		localUpward = Vector3.Project(rigidbody.velocity, towardsPlanetCenter);
		justLanded = grounded && !wasGrounded;
		wasGrounded = grounded;
	}

	protected bool HasJustLanded() {
		return justLanded;
	}

	protected void StandUpRotation() {
		Vector3 up = myTransform.position - planet.position;
		myTransform.rotation = Quaternion.FromToRotation(myTransform.up, up) * myTransform.rotation;
	}

	protected void ForcedSmoothHeadingRotation(float heading, float turnSpeed) {
		Quaternion target = Quaternion.LookRotation(heading * planetTangent, myTransform.position - planet.position);
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, target, turnSpeed * Time.deltaTime);
	}

	// On the surface and not moving away from it, the body stays there; else it falls. Running
	// along the curve leaves a little outward speed each frame, which is not leaving it.
	protected void ApplyGravity() {
		Vector3 fromCenter = myTransform.position - planet.position;
		Vector3 up = fromCenter.normalized;
		float height = fromCenter.magnitude - planetRadius;
		float outwards = Vector3.Dot(rigidbody.velocity, up);
		if(height <= 0.05f && outwards < 1f) {
			myTransform.position = planet.position + up * planetRadius;
			rigidbody.velocity -= up * outwards;
			grounded = true;
		} else {
			rigidbody.AddForce(-up * gravityAcceleration * Time.deltaTime);
			grounded = false;
		}
	}
}
