using UnityEngine;

public class ShaderMatTestScript : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Reading .material gives this renderer its own material copy, so the shared material is
        // left unchanged.
        spriteRenderer.material.SetFloat("_H", 0.3f);

	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
