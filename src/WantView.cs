/*
 * Slides a window as a state machine on its anchored y, between -70 when closed and a cap of 65,
 * or -2.5 during the half-window effect. OpenWindow raises it fast, after which it sinks slowly
 * and plays a close sound. CloseWindow drops it fast, and WindowSwap drops it and reopens it.
 * PowerLock holds it at the cap for a set time, and PowerHalfWindow lowers the cap for a set time.
 * SetShow and SetSprite act on this object's own Image, and viewlock blocks both SetShow and
 * OpenWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class WantView : MonoBehaviour
{
	private enum WindowMode
	{
		WM_CLOSED=0,
		WM_OPEN,
		WM_CLOSE,
		WM_SWAP,
		WM_SHUT,
		WM_POWERLOCKSTART,
		WM_POWERLOCKING,
		WM_POWERHALFWINDOW
	}

	public GameObject window;
	private Image img;
	private Animator windowAnimator;
	private bool viewlock = false;

	private WindowMode windowMode = WindowMode.WM_CLOSED;

	private RectTransform winTransform;

	private bool powerLock = false;
	/// <summary>
	/// Seconds left in the current power effect. PowerLock and PowerHalfWindow both set it, and
	/// both countdowns subtract from it.
	/// </summary>
	private float powerDuration = 0;

	private bool bHalfWindow = false;
	
	/// <summary>
	/// Speed of the fast rise and drop in units per second; going from -70 to 65 takes about 0.17
	/// s.
	/// </summary>
	private float windowSpeed = 800;
	/// <summary>
	/// Slow sink after opening: from 65 to -70 at 20 per second takes 6.75 s. SaveSpeed and
	/// RestoreSpeed keep one copy of it.
	/// </summary>
	private float windowShutSpeed = 20;

	private bool bEnableUpdate = true;

	private float currMaxWindowHeight = 65f;
	private float normalMaxWindowHeight = 65f;
	private float halfMaxWindowHeight = -2.5f;

	private float origSpeed = 20;

	private GameAudioEffect gameAudio;
	private bool disableCloseSound = false;

	void Awake()
	{
		gameAudio = GameObject.Find("GameAudioEffect").GetComponent<GameAudioEffect>();
	}

	// Use this for initialization
	void Start ()
	{
		img = GetComponent<Image>();
		windowAnimator = window.GetComponent<Animator>();
	
		winTransform = window.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With updates disabled, both movement and the power timers freeze.
		if(!bEnableUpdate)
			return;
	
		// The lowered cap lasts powerDuration seconds, whatever the current mode, then goes back
		// to 65.
		if(bHalfWindow)
		{
			powerDuration -= Time.deltaTime;
			if(powerDuration <= 0)
			{
				currMaxWindowHeight = normalMaxWindowHeight;
				bHalfWindow = false;
			}
		}

		// Lowers the window at 200 per second until it reaches the half cap, which takes about
		// 0.34 s from 65, then starts the slow sink.
		if(windowMode == WindowMode.WM_POWERHALFWINDOW)
		{
			Vector3 pos = winTransform.anchoredPosition;
			if(pos.y > currMaxWindowHeight)
			{
				pos.y -= 200 * Time.deltaTime;
				winTransform.anchoredPosition = pos;
			}
			else
			{
				windowMode = WindowMode.WM_SHUT;
			}
		}
		else if(windowMode == WindowMode.WM_POWERLOCKING)
		{
			powerDuration -= Time.deltaTime;
			if(powerDuration <= 0)
			{
				windowMode = WindowMode.WM_SHUT;
			}
		}
		else if(windowMode == WindowMode.WM_OPEN || windowMode == WindowMode.WM_POWERLOCKSTART)
		{

			Vector3 pos = winTransform.anchoredPosition;
			pos.y += windowSpeed * Time.deltaTime;

			// Reaching the cap ends the rise: a lock start begins its hold, and a plain open
			// begins the slow sink.
			if(pos.y > currMaxWindowHeight)
			{
				pos.y = currMaxWindowHeight;
				
				if(windowMode == WindowMode.WM_POWERLOCKSTART)
				{
					windowMode = WindowMode.WM_POWERLOCKING;
				}
				else
				{
					windowMode = WindowMode.WM_SHUT;
				}
			}
			winTransform.anchoredPosition = pos;
		}
		else if(windowMode == WindowMode.WM_CLOSE || windowMode == WindowMode.WM_SWAP)
		{
			Vector3 pos = winTransform.anchoredPosition;
			pos.y -= windowSpeed * Time.deltaTime;
			
			// At the bottom, a close hands over to WM_SHUT, which reaches WM_CLOSED and plays the
			// sound on the next frame; a swap opens again.
			if(pos.y < -70)
			{
				pos.y = -70;
				
				if(windowMode == WindowMode.WM_CLOSE)
				{
					windowMode = WindowMode.WM_SHUT;
				}
				else
				{
					windowMode = WindowMode.WM_OPEN;
				}
			}
			winTransform.anchoredPosition = pos;
		}
		else if(windowMode == WindowMode.WM_SHUT)
		{
			Vector3 pos = winTransform.anchoredPosition;
			pos.y -= windowShutSpeed * Time.deltaTime;

			// The close sound plays once per closing unless CloseWindow asked for silence; the
			// flag then clears for the next close.
			if(pos.y < -70)
			{
				pos.y = -70;
				windowMode = WindowMode.WM_CLOSED;
				
				if(!disableCloseSound)
				{
					gameAudio.closeWindow();
				}
				disableCloseSound = false;
			}
			winTransform.anchoredPosition = pos;
		}
	}
	
	public void SetLock(bool b)
	{
		viewlock = b;
	}
	
	public void SetShow(bool b)
	{
		if(!viewlock)
		{
			img.enabled = b;
		}
	}
	
	public void SetEnableUpdate(bool b)
	{
		bEnableUpdate = b;
	}

	public void SetSprite(Sprite sp)
	{
		img.sprite = sp;
		img.SetNativeSize();
	}
	
	

	public bool GetIsPowerLockMode()
	{
		if(windowMode==WindowMode.WM_POWERLOCKING || windowMode==WindowMode.WM_POWERLOCKSTART)
		{
			return true;
		}
		return false;
	}

	public bool GetIsPowerHalfWindowMode()
	{
		if(windowMode==WindowMode.WM_POWERHALFWINDOW || bHalfWindow)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ignored during a power lock or while viewlock is set; otherwise the rise starts from the
	/// current height.
	/// </summary>
	public void OpenWindow()
	{
		if(GetIsPowerLockMode())
		{
			return;
		}

		
		
		if(!viewlock)
		{
			windowMode = WindowMode.WM_OPEN;
		}
	}
	
	/// <summary>
	/// Not blocked by a power lock, so it ends one.
	/// </summary>
	public void CloseWindow(bool nosound)
	{
		windowMode = WindowMode.WM_CLOSE;
		disableCloseSound = nosound;
	}
	
	public void WindowSwap()
	{
		if(GetIsPowerLockMode())
		{
			return;
		}

		windowMode = WindowMode.WM_SWAP;
	}
	
	public void SetShutSpeed(float s)
	{
		windowShutSpeed = s;
	}
	
	public void SaveSpeed()
	{
		origSpeed = windowShutSpeed;
	}
	
	public void RestoreSpeed()
	{
		windowShutSpeed = origSpeed;
	}
	
	public void PowerLock(float duration)
	{
		powerDuration = duration;
		windowMode = WindowMode.WM_POWERLOCKSTART;
	}

	/// <summary>
	/// Sets the mode and the cap together. The cap stays lowered even if another mode replaces
	/// WM_POWERHALFWINDOW before the time runs out.
	/// </summary>
	public void PowerHalfWindow(float duration)
	{
		powerDuration = duration;
		windowMode = WindowMode.WM_POWERHALFWINDOW;
		currMaxWindowHeight = halfMaxWindowHeight;
		bHalfWindow = true;
	}

}
