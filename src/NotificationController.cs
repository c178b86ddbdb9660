/*
 * Each time the object is enabled, it fades in while sliding up, then fades out two seconds later
 * and deactivates itself, so re-enabling replays the notification.
 */
using UnityEngine;
using DG.Tweening;

public class NotificationController : MonoBehaviour {
    private CanvasGroup canvasGroup;

    private float tweenspeed = 0.2f;
    private float posY = 145f;
    private float startPosY = 135f;

    void Awake () {
        canvasGroup = gameObject.GetComponent<CanvasGroup> ();
    }

    private void OnEnable () {
        // Zero-duration tweens snap alpha and Y to their start values before the animated tweens
        // run.
        canvasGroup.DOFade (0, 0f);
        canvasGroup.DOFade (1, tweenspeed);
        gameObject.transform.DOLocalMoveY (startPosY, 0, false);
        gameObject.transform.DOLocalMoveY (posY, tweenspeed, false);
        canvasGroup.DOFade (0, tweenspeed).SetDelay (2f).OnComplete (Hide);
    }

    private void Hide () {
        gameObject.SetActive (false);
    }
}
