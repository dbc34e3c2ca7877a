/*
 * Shows a treasure box that can be tapped for a limited time. ShowTreasureBox(true) plays the
 * appear animation and opens a window of showTime seconds. PressOpen during that window plays the
 * click animation and sends coin particles through the attractor; if the window runs out, Update
 * plays the exit animation. The gold value is only stored and returned.
 */
using UnityEngine;

public class TreasureBox : MonoBehaviour
{
	public bool isPressOpen;

	private int goldValue;

	private Animator animator;
	public float showTime = 3f;
	private float currShowTime;
	private bool showBox = false;

	private bool canOpen = false;

	public ParticleSystem coinParticleSys;
	public ParticleAttractor coinAttractor;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// After a press, isPressOpen stays true for two Update frames, then clears.
	/// </summary>
	private int framecounter=2;

	// Use this for initialization
	void Start()
	{
		currShowTime = showTime;
		coinParticleSys.Stop();
		coinAttractor.particleSys = coinParticleSys;
	}

	// Update is called once per frame
	void Update()
	{
		if(isPressOpen)
		{
			framecounter--;
			if(framecounter<=0)
			{
				isPressOpen = false;
				framecounter = 2;
			}
		}
		else if(showBox)
		{
			currShowTime -= Time.deltaTime;
			if(currShowTime <= 0)
			{
				showBox = false;
				canOpen = false;
				animator.Play("treasureboxout");
			}
		}
	}

	public void PressOpen()
	{
		if(canOpen)
	    {
			isPressOpen = true;
			
			animator.Play("treasureboxclick");
			showBox = false;
			canOpen = false;
			
			// Coin particles start at the box's viewport-to-world point scaled by 0.1, with y
			// raised by 2.35 and z set to 0.
			Vector3 pos = Camera.main.ViewportToWorldPoint(transform.position);
			pos.x = pos.x*0.1f;
			pos.y = pos.y*0.1f + 2.35f;
			pos.z = 0;
			coinParticleSys.transform.position = pos;

			coinParticleSys.Play();
			coinAttractor.Play();
		}
	}

	/// <summary>
	/// Passing false does nothing: it neither hides the box nor closes the window.
	/// </summary>
	public void ShowTreasureBox(bool b)
	{
		if(b)
		{
			animator.Play("treasureboxidea");
			showBox = true;
			currShowTime = showTime;
			canOpen = true;
		}
	}

	public void CloseOpenPeriod()
	{
		canOpen = false;
	}

	public void SetGoldValue(int v)
	{
		goldValue = v;
	}
	
	public int GetGoldValue()
	{
		return goldValue;
	}
}
