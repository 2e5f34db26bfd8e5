/*
 * Stores campaign progress in PlayerPrefs through an eagerly created singleton that seeds default
 * keys on first run. Each system's progress is one space-separated string of integers, one per
 * planet: -1 is locked, 0 is unlocked but not completed, and any other value is the saved score.
 * Counts and scores are read by splitting that string, and LevelCompleted writes a score back and
 * unlocks the next planet.
 */
using UnityEngine;

public class Manager_Playerprefs {
	 
	public enum PlanetoidSystems {Yakeraan, Beecane, Wormouth, None};
	private static readonly Manager_Playerprefs instance = new Manager_Playerprefs();

	public static Manager_Playerprefs Instance{get{return instance; } }
	private Manager_Playerprefs()
	{
		ConfigureKeys();
	}

	/// <summary>
	/// An explicit static constructor makes C# run the instance initializer on first use of the
	/// type rather than at an unspecified earlier time.
	/// </summary>
	static Manager_Playerprefs(){

	}

	void ConfigureKeys(){
		// SetPrefs marks that defaults were written, so saved progress is not overwritten on later
		// launches.
		if(!PlayerPrefs.HasKey("SetPrefs")){
			ResetKeys ();
		}
	}
	
	public void ResetKeys(){
		PlayerPrefs.SetInt("SetPrefs",1); //utilizamos value como booleano.
		PlayerPrefs.SetInt("TotalSystems", 1);
		PlayerPrefs.SetInt("AvailableSystems", 1);
		// Default progress has 17 planets, with only the first unlocked.
		PlayerPrefs.SetString("Yakeraan","0 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1");
	}

//GETTERS Y SETTERS

	public int GetTotalSystems( ){
		return PlayerPrefs.GetInt("TotalSystems");
	}
	
	public int GetAvailableSystems( ){
		return PlayerPrefs.GetInt("AvailableSystems");
	}
	
	//Current
	public void SetCurrentSystem (PlanetoidSystems system){
		PlayerPrefs.SetInt("CurrentSystem", (int)system);
	}

	public void SetCurrentPlanet (int planet){
		PlayerPrefs.SetInt("CurrentPlanet", planet);
	}
	
	public int GetCurrentSystem(){
		return PlayerPrefs.GetInt("CurrentSystem", (int)PlanetoidSystems.Yakeraan);
	}
	
	public int GetCurrentPlanet(){
		return PlayerPrefs.GetInt("CurrentPlanet", 0);
	}
		
	//Others
	string GetSystemKey(PlanetoidSystems system){
		string k = string.Empty;
		switch(system){
		case PlanetoidSystems.Yakeraan:
			k = "Yakeraan";
			break;
		}
		return k;
	}

	public int GetAvailablePlanetsIn(PlanetoidSystems system){
		string key = GetSystemKey (system);
		int t = CountAvailablePlanetsIn (key);
		return t;
	}

	public int GetTotalPlanetsIn(PlanetoidSystems system){
		string key = GetSystemKey (system);
		int t = CountTotalPlanetsIn (key);
		return t;
	}
	public int GetScore(PlanetoidSystems system, int planetIndex){
		string key = GetSystemKey (system);
		string score = PlayerPrefs.GetString(key);
		string[] scoreSplit=score.Split(' ');
		return int.Parse(scoreSplit[planetIndex]);
	}
	int CountAvailablePlanetsIn(string key){
		string score = PlayerPrefs.GetString(key);
		string[] scoreSplit=score.Split(' ');
		int valid = 0;
		foreach(string s in scoreSplit){
			int val = int.Parse(s);
			// Counts every planet not marked -1, so unlocked but unplayed planets count as
			// available.
			if(val != -1){
				valid +=1;
			}
		}
		return valid;
	}
	int CountTotalPlanetsIn(string key){
		string score = PlayerPrefs.GetString(key);
		string[] scoreSplit=score.Split(' ');
		return scoreSplit.Length;
	}

//INTEGRATED TESTS
	public void Test(){
		Debug.Log ("testing playerprefs...");
	}

//PRE-SCORE SAVING

	public string LevelCompleted(int score, int systemIndex, int planetIndex){
		PlanetoidSystems system = (PlanetoidSystems)systemIndex;
		string scores = string.Empty;
		switch(system){
		case PlanetoidSystems.Yakeraan:
			scores = PlayerPrefs.GetString ("Yakeraan");
			break;
		}
		string[] scoreSplit = scores.Split(' ');
		scores = string.Empty;
		// A planet still at 0 is being completed for the first time, and only then is the next
		// planet unlocked if it is still -1. For example, completing planet 1 of "3 0 -1" with
		// score 2 gives "3 2 0".
		bool unknownNext = (scoreSplit[planetIndex] == "0");
		scoreSplit[planetIndex] = score.ToString();
		int i = 0;
		foreach(string s in scoreSplit){
			if(unknownNext && i == planetIndex+1 && s=="-1"){
                scoreSplit[i] = "0";
			}
			scores = scores + scoreSplit[i] + ' ';
			i+=1;
		}

		switch(system){
		case PlanetoidSystems.Yakeraan:
			PlayerPrefs.SetString("Yakeraan", scores.Trim());
			break;
		}
		string next_stage = string.Empty;
		// The last planet in the list leads to StoryEnds; any other leads to StageSelection.
		if(planetIndex == scoreSplit.Length - 1){
			next_stage = "StoryEnds";
		}
		else{
			next_stage = "StageSelection";
		}
		return next_stage;
	}
}
