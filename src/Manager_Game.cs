/*
 * Runs one planetoid stage: it tracks lives and planted trees, animates the completion bar toward
 * a target fraction, and finishes the stage with a medal and a scene change. Losing the last life
 * through PlayerHit reloads the current scene. Once PlantedTree has counted more than
 * nTargetTrees, NextLevel saves the score and loads the scene chosen by Manager_Playerprefs.
 */
using UnityEngine;
using System.Collections;

public class Manager_Game : MonoBehaviour {

	public int systemIndex;
	public int planetIndex;
	public int nTargetTrees;
	public GameObject medalPrefab;
	public Texture[] medalTexture;
	public GameObject levelLoaderPrefab;
	public GameObject gameOverText;
		
	int playerLifes;
	int plantedTrees;
	GameObject gui;
	GameObject completionBar;
	float completionPercentage;
	float targetCompletionPercentage;
	bool updatingBar;
	GameObject player;
	GameObject cameras;
	bool levelCompleted;

#region Singelton
	private static Manager_Game sInstance = null;

	public static Manager_Game Instance
	{
		get
		{
			// Looked up lazily on first access; if the scene has no instance, it logs and returns
			// null.
			if(sInstance == null)
				sInstance = FindObjectOfType(typeof(Manager_Game)) as Manager_Game;

			if(sInstance == null)
				Debug.Log ("Could not locate an Manager_Game object. Game won't work!");
			
			return sInstance;
		}
	}
#endregion
	
	// Use this for initialization
	void Start () {
		playerLifes = 3;
		plantedTrees = 0;
		completionPercentage = 0.0f;
		targetCompletionPercentage = 0.0f;
		updatingBar = false;
		levelCompleted = false;
		player = GameObject.Find ("Player");
		cameras = GameObject.Find ("Cameras");
		gui = GameObject.Find ("Manager_GameGUI");
		completionBar = GameObject.Find ("bar");

		string stageName = Application.loadedLevelName;
		// The scene name must hold two-digit system and planet numbers at character positions 9–10
		// and 11–12; a shorter name or non-digits there make Substring or int.Parse throw.
		systemIndex = int.Parse(stageName.Substring(9,2));
		planetIndex = int.Parse(stageName.Substring(11,2));
	}

	public void PlayerHit(int lifes){
		playerLifes = lifes;
		gui.SendMessage ("LifeLost", lifes);
		if (lifes == 0){
			Manager_AudioEffects.Instance.AudioEvent(this.gameObject, Manager_AudioEffects.AudioClips.StageEndsDeath);
			GameObject lLoader = Instantiate (levelLoaderPrefab) as GameObject;
			lLoader.SendMessage("MessageFadeOutAndLoadLevel", Application.loadedLevelName);
		}
	}

	public void PlantedTree(){
		plantedTrees++;
		// Dividing by nTargetTrees + 2 keeps the bar short of full: with 8 targets, 3 trees give
		// 0.3 and the winning 9th tree gives 0.9.
		targetCompletionPercentage = plantedTrees / (nTargetTrees + 2.0f);
		targetCompletionPercentage = Mathf.Clamp01 (targetCompletionPercentage);
		if(!updatingBar)
			StartCoroutine(UpdateBar());

		if (plantedTrees > nTargetTrees){
			player.SendMessage("Message_PlanetoidCompleted");
			// levelCompleted lets NextLevel start only once, even as more trees are planted.
			if(!levelCompleted){
				levelCompleted = true;
				StartCoroutine(NextLevel());

			}
		}
	}

	public void TreeKilled(){
		if(levelCompleted)
			return;

		plantedTrees--;
		targetCompletionPercentage = plantedTrees / (nTargetTrees + 2.0f);
		targetCompletionPercentage = Mathf.Clamp01 (targetCompletionPercentage);
		if(!updatingBar)
			StartCoroutine(UpdateBar());

	}

	IEnumerator UpdateBar(){
		updatingBar = true;
		// Moves 0.1 per second toward the target and stops within 0.01. Targets changed meanwhile
		// are picked up by this same loop, which is why updatingBar lets only one run start.
		while (Mathf.Abs(completionPercentage - targetCompletionPercentage) > 0.01f){
			if(completionPercentage < targetCompletionPercentage)
				completionPercentage += Time.deltaTime * 0.1f;
			else
				completionPercentage -= Time.deltaTime * 0.1f;
			
			completionBar.transform.localScale = new Vector3(completionPercentage * 5.5f, 0.5f, 1.0f);
			// Offsetting by half the width makes the bar grow from one side: at 0.5 the width is
			// 2.75 and x is 0.775.
			completionBar.transform.localPosition = new Vector3(completionBar.transform.localScale.x * 0.5f - 0.6f, 1.0f, 0.25f);
			yield return 0;
		}

		updatingBar = false;
	}

	IEnumerator NextLevel(){
		Chartboost.CBBinding.cacheInterstitial(null);

		Manager_AudioEffects.Instance.AudioEvent(this.gameObject, Manager_AudioEffects.AudioClips.StageEnds);
		GameObject medal = Instantiate(medalPrefab, cameras.transform.position + cameras.transform.forward * 15.0f - cameras.transform.up * 5.0f, cameras.transform.rotation) as GameObject;
		Transform medalMesh = medal.transform.FindChild("Coin");
		
		GameObject text = Instantiate(gameOverText, cameras.transform.position + cameras.transform.forward * 15.0f - cameras.transform.up * 2.1f, cameras.transform.rotation) as GameObject;
		// Three lives left gives ranking 0 and a saved score of 1; one life gives ranking 2 and
		// score 3.
		int ranking = 3 - playerLifes;
		medalMesh.renderer.material.mainTexture = medalTexture[ranking];
		string next_stage = Manager_Playerprefs.Instance.LevelCompleted (ranking + 1, systemIndex, planetIndex);
		
		yield return new WaitForSeconds (2.5f);
		text.SendMessage ("Message_LevelCompleted", ranking);
		
		yield return new WaitForSeconds (2.5f);
		
		GameObject lLoader = Instantiate (levelLoaderPrefab) as GameObject;
		lLoader.SendMessage ("MessageFadeOutAndLoadLevel", next_stage);
		
		yield return 0;
	}
}
