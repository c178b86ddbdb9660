using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class LizardmanBehavior : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
