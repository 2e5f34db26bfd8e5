/*
 * A tree planted by the Ecosystem: it takes the scale and the planet it is given and stands up on
 * that planet.
 */
using UnityEngine;

public class Tree : PlanetoidObject {

	void SetScale(Vector3 scale) {
		transform.localScale = scale;
	}

	void Start() {
		myTransform = transform;
		StandUpRotation();
	}
}
