/*
 * Pauses by zeroing the time scale and spawning the menu elements in front of the main camera.
 * Undoing fades them out, restores time, notifies the pause button and destroys the manager.
 */
using UnityEngine;

public class Menu_Pause_Manager : MonoBehaviour 
{
	public GameObject[] MenuElements;

	private GameObject[] CreatedElements;

	private void Message_DoPause()
	{
		Time.timeScale = 0;
		for(int i=0;i<MenuElements.Length;i++)
		{
			// Element i sits 12 units ahead and 1 − i units up, so the items stack downward.
			GameObject go = Instantiate(MenuElements[i], Camera.main.transform.position+Camera.main.transform.forward*12 - Camera.main.transform.up*i+Camera.main.transform.up,Camera.main.transform.rotation) as GameObject;
			go.transform.parent = transform;
		}
		transform.BroadcastMessage("Message_FadeIn");
	}

	public void Message_UndoPause()
	{
		transform.BroadcastMessage("Message_FadeOut");
		// Time is restored before Invoke because its delay runs on scaled time and would not
		// elapse at zero.
		Time.timeScale = 1;
		GameObject.Find("Pause_Button").SendMessage("Message_ContinueGame");
		Invoke("WaitAndDestroy",0.5f);
	}

	void WaitAndDestroy()
	{
		Destroy(gameObject);
	}
}
