using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// Kept as an empty component.
/// </summary>
public class HarpyBehavior : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
