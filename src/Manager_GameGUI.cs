/*
 * Drops the life leaf indexed by the remaining life count and fades it out a second later, so 2
 * lives left drops lifeLeaf[2].
 */
using UnityEngine;
using System.Collections;

public class Manager_GameGUI : MonoBehaviour {

	public GameObject[] lifeLeaf;

	void LifeLost(int life){
		StartCoroutine(LeafFalls(life));
	}
	
	IEnumerator LeafFalls(int life){
		Transform lifet = lifeLeaf[life].transform;
		lifet.animation.Play();
		yield return new WaitForSeconds(1);
		lifet.SendMessage("Message_FadeOut");
	}

}
