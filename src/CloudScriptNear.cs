/*
 * Moves the cloud linearly to x = -2.24 over 80 seconds, a third of CloudScript's duration, then
 * destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class CloudScriptNear : MonoBehaviour
{
    void Start()
    {
        transform.DOMoveX(-2.24f, 80.0f).OnComplete(DestroyCloud).SetEase(Ease.Linear);

    }


    void DestroyCloud()
    {
        Destroy(this.gameObject);
    }
}
