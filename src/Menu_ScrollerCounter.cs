/*
 * Drag-to-scroll number picker stored in a PlayerPrefs integer between minValue and maxValue.
 * Start reads the saved value and builds five TextMesh labels 0.75 units apart, showing counter−2
 * to counter+2. While the picker is dragged, horizontal mouse travel becomes an offset that slides
 * every label. When the offset reaches ±1, the labels swap roles and the counter steps and is
 * saved. Each frame the base Fade or RealTimeFade runs, and alpha scales each label's opacity.
 * After release the offset eases back to zero.
 */
using UnityEngine;
using System.Collections;

public class Menu_ScrollerCounter : Fader 
{
	public TextMesh textPrefab;

	public int minValue;
	public int maxValue;
	
	public string playerPrefName;
	
	public AudioClip clickSound;

	private Transform cameras;

	private bool drag;
	private TextMesh right;
	private TextMesh current;
	private TextMesh left;
	private TextMesh left2;
	private TextMesh right2;
	private float distance;
	/// <summary>
	/// Slide measured in label spacings, from −1 to 1; at −1 every label has moved one slot to the
	/// left.
	/// </summary>
	private float offset;
	/// <summary>
	/// Value shown in the centre label. Clamping the offset at the range ends keeps it within
	/// minValue..maxValue.
	/// </summary>
	private int counter;
	private bool doSmoothOffset;
	private float lastTimeSmooth;
	/// <summary>
	/// Screen point the drag is measured from; it is reset after each step, so a long drag keeps
	/// counting.
	/// </summary>
	private Vector3 mouseStart;

	protected override void Awake ()
	{
		// Alpha starts at 0, so the labels stay invisible until they are faded in.
		alpha = 0;
	}
	
	protected override void Start ()
	{
		cameras = GameObject.Find("Cameras").transform;
		drag = false;
		// Saved value, or 10 when the key has never been set.
		counter = PlayerPrefs.GetInt(playerPrefName,10);
		smooth = 5;
		offset = 0;
		updateInterval = 0.01f;
		lastTime = Time.realtimeSinceStartup;

		current = ((TextMesh)Instantiate(textPrefab,transform.position,transform.rotation));
		current.renderer.material.color = new Color(1,1,1,0);
		right = ((TextMesh)Instantiate(textPrefab,transform.position + transform.right*0.75f,transform.rotation));
		right.renderer.material.color = new Color(1,1,1,0);
		left = ((TextMesh)Instantiate(textPrefab,transform.position - transform.right*0.75f,transform.rotation));
		left.renderer.material.color = new Color(1,1,1,0);
		right2 = ((TextMesh)Instantiate(textPrefab,transform.position + transform.right*2*0.75f,transform.rotation));
		right2.renderer.material.color = new Color(1,1,1,0);
		left2 = ((TextMesh)Instantiate(textPrefab,transform.position - transform.right*2*0.75f,transform.rotation));
		left2.renderer.material.color = new Color(1,1,1,0);
		current.transform.parent = transform;
		right.transform.parent = transform;
		left.transform.parent = transform;
		right2.transform.parent = transform;
		left2.transform.parent = transform;
		current.GetComponent<TextMesh>().text = counter.ToString();
		// Neighbours outside the range show an empty string. For example, counter 10 with maxValue
		// 11 gives right "11" and a blank right2.
		if((counter+1) <= maxValue)
		{
			right.GetComponent<TextMesh>().text = (counter+1).ToString();
		}
		else
		{
			right.GetComponent<TextMesh>().text = string.Empty;
		}
		if((counter-1) >= minValue)
		{
			left.GetComponent<TextMesh>().text = (counter-1).ToString();
		}
		else
		{
			left.GetComponent<TextMesh>().text = string.Empty;
		}
		if((counter+2) <= maxValue)
		{
			right2.GetComponent<TextMesh>().text = (counter+2).ToString();
		}
		else
		{
			right2.GetComponent<TextMesh>().text = string.Empty;
		}
		if((counter-2) >= minValue)
		{
			left2.GetComponent<TextMesh>().text = (counter-2).ToString();
		}
		else
		{
			left2.GetComponent<TextMesh>().text = string.Empty;
		}
	}

	protected override void Update ()
	{
		if(drag)
		{
			// Offset is pixel travel × depth × 0.001, so at depth 10 a 100-pixel drag gives 1, a
			// full step.
			distance = transform.position.z - Camera.main.transform.position.z;
			// At minValue only negative offsets, which raise the counter, are allowed; at maxValue
			// only positive ones, which lower it.
			if(counter == minValue)
			{
				offset = Mathf.Clamp((Input.mousePosition.x-mouseStart.x)*distance*0.001f,-1,0);
			}
			else if(counter == maxValue)
			{
				offset = Mathf.Clamp((Input.mousePosition.x-mouseStart.x)*distance*0.001f,0,1);
			}
			else
			{
				offset = Mathf.Clamp((Input.mousePosition.x-mouseStart.x)*distance*0.001f,-1,1);
			}
			// If mouse has moved to far
			if(offset == -1)
			{
				// The label now under the centre becomes current. The old left label wraps to the
				// right slot, and right2 and left2 keep their slots because all texts are
				// rewritten below.
				TextMesh save = current;
				current = right;
				right = left;
				left = save;
				offset = 0;
				mouseStart = Input.mousePosition;
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.Click);
				counter++;
				// The value is saved on every step, not only when the drag is released.
				PlayerPrefs.SetInt(playerPrefName, counter);
				// Only the music volume key sends Message_OptionsUpdated to the camera rig;
				// MusicStateController's handler of that name re-reads VolumeMusic.
				if(playerPrefName == "VolumeMusic")
				{
					cameras.SendMessage("Message_OptionsUpdated");
				}
			}
			// Mirror case: a full slide to the right makes the left label the centre and lowers
			// the counter. Because offset was just reset to 0, both branches cannot fire in one
			// frame.
			if(offset == 1)
			{
				TextMesh saveDos = current;
				current = left;
				left = right;
				right = saveDos;
				offset = 0;
				mouseStart = Input.mousePosition;
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.Click);
				counter--;
				PlayerPrefs.SetInt(playerPrefName,counter);
				if(playerPrefName == "VolumeMusic")
				{
					cameras.SendMessage("Message_OptionsUpdated");
				}
			}
			// Texts are rebuilt from counter on every drag frame, so the swaps above only have to
			// fix which label sits in which slot.
			current.GetComponent<TextMesh>().text = counter.ToString();
			if((counter+1) <= maxValue)
			{
				right.GetComponent<TextMesh>().text = (counter+1).ToString();
			}
			else
			{
				right.GetComponent<TextMesh>().text = string.Empty;
			}
			if((counter-1) >= minValue)
			{
				left.GetComponent<TextMesh>().text = (counter-1).ToString();
			}
			else
			{
				left.GetComponent<TextMesh>().text = string.Empty;
			}
			if((counter+2) <= maxValue)
			{
				right2.GetComponent<TextMesh>().text = (counter+2).ToString();
			}
			else
			{
				right2.GetComponent<TextMesh>().text = string.Empty;
			}
			if((counter-2) >= minValue)
			{
				left2.GetComponent<TextMesh>().text = (counter-2).ToString();
			}
			else
			{
				left2.GetComponent<TextMesh>().text = string.Empty;
			}
			
			// Slots sit at −2 to 2 spacings of 0.75 units, all shifted by offset; with offset 0.4,
			// right lands at 1.4 × 0.75 = 1.05.
			current.transform.position = transform.position + transform.right*offset*0.75f;
			right.transform.position = transform.position + (transform.right+transform.right*offset)*0.75f;
			left.transform.position = transform.position + (-transform.right+transform.right*offset)*0.75f;
			right2.transform.position = transform.position + (transform.right*2+transform.right*offset)*0.75f;
			left2.transform.position = transform.position + (-transform.right*2+transform.right*offset)*0.75f;
		}

		if(realTimeElement)
		{
			RealTimeFade();
		}
		else
		{
			Fade();
		}

		// At offset 0, current gets 1.65×alpha, the neighbours 0.7×alpha and the outer labels
		// 0.35×0.45 ≈ 0.16×alpha. Sliding brightens whichever labels move inward.
		if(offset < 0)
		{
			current.renderer.material.color = new Color(1,1,1,(1+offset+0.65f)*alpha);
		}
		else
		{
			current.renderer.material.color = new Color(1,1,1,(1-offset+0.65f)*alpha);
		}
		right.renderer.material.color = new Color(1,1,1,(-offset*0.5f+0.7f)*alpha);
		left.renderer.material.color = new Color(1,1,1,(offset*0.5f+0.7f)*alpha);
		right2.renderer.material.color = new Color(1,1,1,(-offset+0.35f)*alpha*0.45f);
		left2.renderer.material.color = new Color(1,1,1,(offset+0.35f)*alpha*0.45f);
		// Real-time easing: every 0.01 s the offset keeps nine tenths of itself, so 0.5 becomes
		// 0.45. The fixed interval is used rather than the actual elapsed time.
		if(doSmoothOffset)
		{
			float time = Time.realtimeSinceStartup;
			if(time > (lastTimeSmooth+updateInterval))
			{
				offset = Mathf.Clamp(offset - updateInterval*10*offset,-1,1);
				
				current.transform.position = transform.position + transform.right*offset*0.75f;
				right.transform.position = transform.position + (transform.right+transform.right*offset)*0.75f;
				left.transform.position = transform.position + (-transform.right+transform.right*offset)*0.75f;
				right2.transform.position = transform.position + (transform.right*2+transform.right*offset)*0.75f;
				left2.transform.position = transform.position + (-transform.right*2+transform.right*offset)*0.75f;

				lastTimeSmooth = time;
			}
			// Below 0.01 the easing stops and leaves that small remainder in place.
			if(Mathf.Abs(offset) < 0.01f)
			{
				doSmoothOffset = false;
			}
		}
	}

	/// <summary>
	/// Scaled-time easing: each frame the offset loses deltaTime×10 of itself, so 0.5 becomes 0.4
	/// at 0.02 s. At a zero time scale it makes no progress, which is why realtime elements use the
	/// Update timer instead.
	/// </summary>
	IEnumerator SmoothOffset()
	{
		while(Mathf.Abs(offset) > 0.01f)
		{
			offset = Mathf.Clamp(offset - Time.deltaTime*10*offset,-1,1);
			
			current.transform.position = transform.position + transform.right*offset*0.75f;
			right.transform.position = transform.position + (transform.right+transform.right*offset)*0.75f;
			left.transform.position = transform.position + (-transform.right+transform.right*offset)*0.75f;
			right2.transform.position = transform.position + (transform.right*2+transform.right*offset)*0.75f;
			left2.transform.position = transform.position + (-transform.right*2+transform.right*offset)*0.75f;
			
			yield return 0;
		}
	}

	private void Message_Clicked()
	{
		drag = true;
		mouseStart = Input.mousePosition;
	}

	void Message_UnClicked()
	{
		drag = false;
		// Realtime elements hand easing to Update because the coroutine depends on deltaTime.
		if(realTimeElement)
		{
			doSmoothOffset = true;
			lastTimeSmooth = Time.realtimeSinceStartup;
		}
		else
		{
			StartCoroutine("SmoothOffset");
		}
	}
}
