/*
 * Hides its panel at start, shows it playing the "gameover" clip on MoveIn, then on DoneMoveIn
 * hides it again and raises the static OnEndGame event for any subscribers.
 */
using UnityEngine;

public class GameOverControl : MonoBehaviour {
	public delegate void EndGameAction() ;
	public static event EndGameAction OnEndGame ;
	Animator animator ;
	void Awake(){
		animator=GetComponent<Animator>() ;
	}
	// Use this for initialization
	void Start () {
		gameObject.SetActive(false) ;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void MoveIn(){
		gameObject.SetActive(true) ;
		animator.Play("gameover") ;
	}
	
	public void DoneMoveIn(){
		gameObject.SetActive(false) ;
		if(OnEndGame!=null){
			OnEndGame() ;
		}
	}
}
