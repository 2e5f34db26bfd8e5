/*
 * Shows a random phrase for the earned medal on the text mesh, then fades it in using the
 * inherited Fader message.
 */
using UnityEngine;

public class GameOverText : Fader{
	
	private static string[] broncePhrases={"So close!", "Don't give up!","Completed!"}; 
	private static string[] silverPhrases={"Well done!", "Quite good!","Go for gold!"};
	private static string[] goldPhrases=  {"Awesome!","Unbeatable!","Impressive!"};
	private string[][] phrases={goldPhrases,silverPhrases,broncePhrases};
	
	/// <summary>
	/// Medal 0 picks gold, 1 silver, 2 bronze phrases; any other value throws on the array index.
	/// </summary>
	private void Message_LevelCompleted(int medal){
		GetComponent<TextMesh>().text=phrases[medal][Random.Range(0, phrases[medal].Length)];
		Message_FadeIn();
	}
}
