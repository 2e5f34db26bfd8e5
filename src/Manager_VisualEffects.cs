/*
 * Spawns one-shot particle prefabs for gameplay events and is reached through a lazily found
 * singleton. VFXEvent maps each VFX value to its prefab and spawn point. The OneShotParticlesBy
 * overloads orient the spawned object against the planet found as World in Start. Hit also asks
 * the Cameras object to shake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_VisualEffects : MonoBehaviour
{
	public enum VFX 
	{
		TinyDustCloud,
		MediumDustCloud,
		BigDustCloud,
		CloudPuff,
		Hit,
		DoubleJump,
		Leaves,
		EatenTree
	};
	
	public Transform planet;
	public GameObject TinyDustCloudPrefab;
	public GameObject MediumDustCloudPrefab;
	public GameObject BigDustCloudPrefab;
	public GameObject CloudPuffPrefab;
	public GameObject HitPrefab;
	public GameObject DoubleJumpPrefab;
	public GameObject LeavesPrefab;
	public GameObject EatenTreeParticles;

	GameObject cameras;
	#region Singelton
	private static Manager_VisualEffects sInstance = null;

	void Start(){
		// World replaces any planet assigned in the inspector.
		cameras = GameObject.Find ("Cameras");
		GameObject p = GameObject.Find ("World");
		planet = p.transform;
	}

	public static Manager_VisualEffects Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = FindObjectOfType(typeof(Manager_VisualEffects)) as Manager_VisualEffects;

			if(sInstance == null)
				Debug.Log ("Could not locate an Manager_VisualEffects object. Not needed in this scene?");
			
			return sInstance;
		}
	}
	#endregion
	
	#region Public Methods
	
	public void VFXEvent (GameObject fxOwner, VFX fxName)
	{
		switch(fxName) 
		{
		case VFX.TinyDustCloud:
			OneShotParticlesBy(fxOwner, TinyDustCloudPrefab);
			break;
		case VFX.MediumDustCloud:
			OneShotParticlesBy(fxOwner, MediumDustCloudPrefab);
			break;
		case VFX.BigDustCloud:
			// Big dust clouds and hits spawn 2 units along the owner's up axis instead of at its
			// pivot.
			OneShotParticlesBy(fxOwner, BigDustCloudPrefab, fxOwner.transform.position + fxOwner.transform.up * 2);
			break;
		case VFX.CloudPuff:
			OneShotParticlesBy(fxOwner, CloudPuffPrefab);
			break;
		case VFX.Hit:
			OneShotParticlesBy(fxOwner, HitPrefab, fxOwner.transform.position + fxOwner.transform.up * 2);
			cameras.SendMessage("Message_Shake");
			break;
		case VFX.DoubleJump:
			OneShotParticlesBy(fxOwner, DoubleJumpPrefab);
			break;
		case VFX.Leaves:
				OneShotParticlesBy(fxOwner, LeavesPrefab);
			break;
		case VFX.EatenTree:
			// Eaten-tree particles rise with the tree's height, so a localScale.y of 1.5 places
			// them 3 units up.
			OneShotParticlesBy(fxOwner, EatenTreeParticles, fxOwner.transform.position + fxOwner.transform.up * fxOwner.transform.localScale.y * 2.0f);
			break;
		};
	}
	#endregion
	
	void OneShotParticlesBy(GameObject fxOwner, GameObject particlePrefab) {
				
		Transform t = fxOwner.transform;
		// v points from the owner to the planet center. Crossing it with world forward gives a
		// tangent in the XY plane, so the effect faces along the surface with its up pointing away
		// from the planet.
		Vector3 v = planet.position - t.position;
		
		Vector3 right = Vector3.Cross(Vector3.forward, v);
		
		Quaternion newRotation = Quaternion.LookRotation(right, -v);
		
		Instantiate(particlePrefab, t.position, newRotation);
	}
	
	void OneShotParticlesBy(GameObject fxOwner, GameObject particlePrefab, Vector3 position) {
		
		Transform t = fxOwner.transform;
		Vector3 v = planet.position - t.position;
		
		Vector3 right = Vector3.Cross(Vector3.forward, v);
		
		Quaternion newRotation = Quaternion.LookRotation(right, -v);
		
		Instantiate(particlePrefab, position, newRotation);
	}
	
	IEnumerator Shake(){
		int nShakes = 10;
		float mod = 1.0f;
		// Ten offsets of alternating sign, 0.05 seconds apart, cancel in pairs, so the cameras end
		// where they started.
		while(nShakes-- > 0){
			Vector3 shakeOffset = transform.right * mod * 0.25f;
			mod *= -1.0f;
			cameras.transform.position += shakeOffset;		
			yield return new WaitForSeconds(0.05f);
		};
	}
}
