using DG.Tweening;
using UnityEngine;

public class Smoke : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // The effect removes itself one second after it spawns.
        Destroy(this.gameObject, 1.0f);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
