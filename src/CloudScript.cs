/*
 * Moves the cloud linearly to x = -2.24 over 240 seconds with DOTween, then destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class CloudScript : MonoBehaviour
{
    void Start()
    {
        transform.DOMoveX(-2.24f, 240.0f).OnComplete(DestroyCloud).SetEase(Ease.Linear);
        
    }


    void DestroyCloud()
    {
        Destroy(this.gameObject);
    }
}
