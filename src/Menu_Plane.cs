/*
 * Base class for clickable menu planes. A click swells the plane and lets it shrink back, and when
 * it reaches rest size the subclass Action runs. Start sets defaults and then calls Configure, so
 * subclasses override values there. Planes marked realTimeElement animate on
 * Time.realtimeSinceStartup in fixed intervals, so they still move while the time scale is zero.
 */
using UnityEngine;

public class Menu_Plane : MonoBehaviour 
{
	
	protected enum states
	{
		iddle,
		growUp,
		growDown,
		bussy
	}

	/// <summary>
	/// growValue runs from 0 to 1 and adds up to scale on every axis; with the default 0.25, a full
	/// swell is initSize plus 0.25.
	/// </summary>
	protected float growValue;
	protected float smoothGrow;
	protected Vector3 initSize;
	protected float scale;
	public AudioClip clickSound;
	public bool realTimeElement;
	protected states state;
	protected float updateInterval;
	protected float lastTime;
	protected Transform myTransform;

	protected void Start () 
	{
		if(realTimeElement)
		{
			updateInterval = 0.02f;
			smoothGrow = 4.5f;
			lastTime = Time.realtimeSinceStartup;
		}
		else
		{
			smoothGrow = 5.5f;
		}

		myTransform = transform;
		state = states.iddle;
		initSize = myTransform.localScale;
		growValue = 0;
		scale = 0.25f;

		Configure();
	}
	
	protected virtual void Update ()
	{
		if(realTimeElement)
		{
			RealTimeSizeControl();
		}
		else
		{
			SizeControl();
		}
	}

	protected void RealTimeSizeControl()
	{
		float time = Time.realtimeSinceStartup;
		float elapsed = time - lastTime;
		if(elapsed >= updateInterval)
		{
			switch(state)
			{
			case states.growUp:
				if(growValue < 1)
				{
					// Growth is 2.5 times faster than shrinking. With smoothGrow 4.5 and 0.02 s
					// elapsed it adds 0.225 per step and reaches 1 after five steps.
					growValue = Mathf.Clamp01(growValue+elapsed*2.5f*smoothGrow);
				}
				else
				{
					state = states.growDown;
				}
				break;
			case states.growDown:
				if(growValue > 0)
				{
					growValue = Mathf.Clamp01(growValue-elapsed*smoothGrow);
				}
				else
				{
					// This path returns straight to iddle, without the bussy cooldown that
					// SizeControl applies.
					Action();
					state = states.iddle;
				}
				break;
			}
			lastTime = time;
		}
		myTransform.localScale = initSize + growValue*Vector3.one*scale;
	}

	protected void SizeControl()
	{
		switch(state)
		{
		case states.growUp:
			if(growValue < 1)
			{
				growValue = Mathf.Clamp01(growValue+Time.deltaTime*2.5f*smoothGrow);	
			}
			else
			{
				state = states.growDown;
			}
			break;
		case states.growDown:
			if(growValue > 0)
			{
				growValue = Mathf.Clamp01(growValue-Time.deltaTime*smoothGrow);
			}
			else
			{
				Action();
				state = states.bussy;
				// Further clicks are ignored for 0.6 s of scaled time after the action.
				Invoke("bussyTimer",0.6f);
			}
			break;
		}
		myTransform.localScale = initSize + growValue*Vector3.one*scale;
	}

	protected void bussyTimer()
	{
		state = states.iddle;
	}
	
	protected virtual void Message_Clicked()
	{
		if(state == states.iddle)
		{
			state = states.growUp;
			Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.Click);
		}
	}

	protected void Message_SetBussy()
	{
		state = states.bussy;
	}

	protected virtual void Configure()
	{}

	protected virtual void Action()
	{}
}
