using UnityEngine;

public class particle : MonoBehaviour {

	public float animSpeed = 1.0f;
	// Use this for initialization
	void Start () 
	{
		// Scales simulation speed. For example, 1 keeps normal speed and 2 doubles it.
		GetComponent<ParticleSystem>().playbackSpeed = animSpeed;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
