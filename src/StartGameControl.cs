/*
 * Plays a start-of-game countdown: MoveIn shows the object and plays its animation, the
 * EventCountDown methods send 3, 2, 1 and 0 to the shared audio effect, and DoneMoveIn hides it
 * and raises OnStart.
 */
using UnityEngine;

public class StartGameControl : MonoBehaviour {

	public delegate void StartAction();
	public static event StartAction OnStart;

	private Animator animator;

	private GameAudioEffect gameAudio;

	void Awake()
	{
		animator = GetComponent<Animator> ();
		// The scene must hold an object with this exact name.
		gameAudio = GameObject.Find ("GameAudioEffect").GetComponent<GameAudioEffect> ();
	}

	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MoveIn()
	{
		gameObject.SetActive (true);
		animator.Play ("startgame");
	}

	public void DoneMoveIn()
	{
		gameObject.SetActive (false);
		if (OnStart != null) {
			OnStart();		
		}

	}

	public void EventCountDownThree()
	{
		gameAudio.CountDown (3);
	}

	public void EventCountDownTwo()
	{
		gameAudio.CountDown (2);
	}

	public void EventCountDownOne()
	{
		gameAudio.CountDown (1);
	}

	public void EventCountDownGo()
	{
		gameAudio.CountDown (0);
	}
}
