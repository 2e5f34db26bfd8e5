/*
 * Menu button that opens an options panel by lifting the camera rig. Its action stops the rig
 * following its target, spawns music, effects and back elements ahead of and above it, parents
 * them here and fades them in. Update keeps the inherited click animation and moves the rig on
 * Time.realtimeSinceStartup, which the time scale does not slow. The rig eases up to 14 units and
 * stays there until Message_OkOptions fades the elements and sends it back down, where following
 * resumes.
 */
using UnityEngine;

public class Menu_Options : Menu_Plane
{
	private enum camStates
	{
		iddle,
		goUp,
		goDown
	}
	public GameObject MusicPrefab;
	public GameObject FxPrefab;
	public GameObject BackPrefab;

	private Transform cameras;
	private GameObject music;
	private GameObject fx;
	private GameObject back;
	
	private Vector3 cameraInit;
	private camStates camState;
	private float cameraOffset;
	private float cameraVelocity;
	private float lastTimeCamera;
	
	/// <summary>
	/// Configure runs at the end of the base Start, so these values replace the updateInterval and
	/// timing set there.
	/// </summary>
	protected override void Configure ()
	{
		cameras = GameObject.Find("Cameras").transform;
		
		camState = camStates.iddle;
		lastTimeCamera = Time.realtimeSinceStartup;
		updateInterval = 0.015f;
		cameraVelocity = 4.5f;
		cameraOffset = 0;
	}

	protected override void Action()
	{
		cameras.SendMessage("Message_FollowTarget",false);
	
		music = (GameObject)Instantiate(MusicPrefab,cameras.position + cameras.forward*20 + cameras.up*15 - cameras.right*3.25f,cameras.rotation);
		fx = (GameObject)Instantiate(FxPrefab,cameras.position + cameras.forward*20 + cameras.up*15 + cameras.right*3.25f,cameras.rotation);
		back = (GameObject)Instantiate(BackPrefab,cameras.position + cameras.forward*20 + cameras.up*12,cameras.rotation);

		camState = camStates.goUp;
		// Every later rig position is this base plus the offset along the rig's up axis.
		cameraInit = cameras.position;

		music.transform.parent = transform;
		fx.transform.parent = transform;
		back.transform.parent = transform;

		music.transform.BroadcastMessage("Message_SetRealTimeElement");
		music.transform.BroadcastMessage("Message_FadeIn");
		fx.transform.BroadcastMessage("Message_SetRealTimeElement");
		fx.transform.BroadcastMessage("Message_FadeIn");
		back.SendMessage("Message_FadeIn");
	}

	private void Message_OkOptions()
	{
		music.BroadcastMessage("Message_FadeOut");
		fx.BroadcastMessage("Message_FadeOut");
		back.SendMessage("Message_FadeOut");
		camState = camStates.goDown;
	}
	
	protected override void Update ()
	{
		if(realTimeElement)
		{
			RealTimeSizeControl();
		}
		else
		{
			SizeControl();
		}

		float time = Time.realtimeSinceStartup;
		float elapsed = time - lastTimeCamera;
		if(elapsed >= updateInterval)
		{
			lastTimeCamera = time;
			switch(camState)
			{
			case camStates.goUp:
				if(cameraOffset < 14)
				{
					// The step shrinks near the top. At offset 0 with 0.015 s elapsed it is
					// 0.015×15×4.5 ≈ 1.01 units, and at offset 13 it is 0.015×2×4.5 = 0.135.
					float calc = elapsed*(15-cameraOffset)*cameraVelocity;
					cameraOffset = Mathf.Clamp(cameraOffset+calc,0,14);
				}
				else
				{
					camState = camStates.iddle;
				}
				cameras.position = cameraInit + cameras.up*cameraOffset;
				break;
			case camStates.goDown:
				if(cameraOffset > 0)
				{
					// Descent slows near the bottom in the same way, and the +1 keeps the step
					// non-zero so the offset does reach 0.
					float calc = elapsed*(cameraOffset+1)*cameraVelocity;
					cameraOffset = Mathf.Clamp(cameraOffset-calc,0,14);
				}
				else
				{
					camState = camStates.iddle;
					cameras.SendMessage("Message_FollowTarget",true);
				}
				cameras.position = cameraInit + cameras.up*cameraOffset;
				break;
			}
			
		}
	}
}
