/*
 * Drives a sprite's animator and opacity: it fades in on start, sets both summon triggers on
 * attack, and on death sets the dead trigger while fading out over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class ShadowBehavior : MonoBehaviour {
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    void Start () {
        animator = GetComponent<Animator> ();
        spriteRenderer = GetComponent<SpriteRenderer> ();
        spriteRenderer.DOFade (1, .5f);
    }

    void Update () {

    }

    public void Attack () {
        animator.SetTrigger ("SummonTrig");
        animator.SetTrigger ("SummonFinishTrig");
    }

    public void Dead () {
        animator.SetTrigger ("DeadTrig");
        spriteRenderer.DOFade (0, .5f);
    }
}
