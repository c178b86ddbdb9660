/*
 * Animates one floating label for damage, a status effect, gold or an auto-summon: each Display
 * method fetches the Text, places it, fades it in over 0.1 s, lifts it for 1 s with a cubic ease
 * while fading it out in the last 0.2 s, and then destroys its own GameObject. Because the object
 * is destroyed when the sequence ends, each label lives for a single display.
 */
using UnityEngine;
using DG.Tweening;
using ArabicSupport;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    Text thisText;

    void Start ()
    {
        
    }

    /// <summary>
    /// クリティカルが発動したときの処理
    /// </summary>
    public void DisplayText(string value, float hight)
    {
        // Fetched on each call, since Start does not set it.
        thisText = this.gameObject.GetComponent<Text>();

        thisText.text = value;

        // 数値が格納されているテキストボックスを風に漂わせる
        // 横の座標のランダム表示
        float randomX = Random.Range(-5, 5);
        // Random.Range with int arguments returns -5 to 4; the zero-duration tween places the
        // label at that x and hight + 7, with z 0.
        transform.DOLocalMove(
            new Vector3(randomX, hight + 7), 0f, false);

        Sequence s = DOTween.Sequence();
        s.Append(thisText.DOFade(1f, 0.1f));

        // 移動とフェードアウトの同時実行
        s.Append(transform.DOLocalMoveY(hight + 20, 1f, false).SetEase(Ease.InCubic));
        // The 0.2-second fade starts 0.8 s into the 1-second rise, so both end together.
        s.Join(thisText.DOFade(0f, .2f).SetDelay(.8f));

        s.AppendCallback(DestroyText);
    }

    /// <summary>
    /// Leaves the text as it already is on the object and only runs the float animation.
    /// </summary>
    public void DisplayStatusEffect(float hight)
    {
        thisText = this.gameObject.GetComponent<Text>();

        // 数値が格納されているテキストボックスを風に漂わせる
        // 横の座標のランダム表示
        float randomX = Random.Range(-5, 5);
        transform.DOLocalMove(
            new Vector3(randomX, hight + 7), 0f, false);

        Sequence s = DOTween.Sequence();
        s.Append(thisText.DOFade(1f, 0.1f));

        // 移動とフェードアウトの同時実行
        s.Append(transform.DOLocalMoveY(hight + 20, 1f, false).SetEase(Ease.InCubic));
        s.Join(thisText.DOFade(0f, .2f).SetDelay(.8f));

        s.AppendCallback(DestroyText);
    }

    public void DisplayObtainedGold(string value, float hight)
    {
        thisText = this.gameObject.GetComponent<Text>();

        // 数値を表示
        thisText.text = "+" + value;
        // Gold fades through the CanvasGroup instead of the Text, so everything under that group
        // fades with it.
        CanvasGroup cg = this.gameObject.GetComponent<CanvasGroup>();

		// 桁数ごとにpositon.xをいじる
		int digit = value.Length;
		// Longer strings shift left: "1500" has 4 characters, giving x = 31 − 8 = 23.
		float positionX = 31 - (2 * digit);

        // 数値が格納されているテキストボックスを風に漂わせる
        transform.localPosition = new Vector3(positionX, hight / 2f, 0f);

        Sequence s = DOTween.Sequence();
        s.Append(cg.DOFade(1f, 0.1f));

        // 移動とフェードアウトの同時実行
        s.Append(transform.DOLocalMoveY(hight / 2f + 13, 1f, false).SetEase(Ease.InCubic));
        s.Join(cg.DOFade(0f, .2f).SetDelay(.8f));

        s.AppendCallback(DestroyText);
    }

    public void DisplayAutoSummon(float hight)
    {
        thisText = this.gameObject.GetComponent<Text>();

        // 数値が格納されているテキストボックスを風に漂わせる
        // 横の座標のランダム表示
        float randomX = Random.Range(-5, 5);
        // Starts at half the height with no +7 offset and rises to half the height plus 13.
        transform.DOLocalMove(
            new Vector3(randomX, hight / 2f), 0f, false);

        Sequence s = DOTween.Sequence();
        s.Append(thisText.DOFade(1f, 0.1f));

        // 移動とフェードアウトの同時実行
        s.Append(transform.DOLocalMoveY(hight / 2f + 13, 1f, false).SetEase(Ease.InCubic));
        s.Join(thisText.DOFade(0f, .2f).SetDelay(.8f));

        s.AppendCallback(DestroyText);
    }

    /// <summary>
    /// 数値の桁数を調べる
    /// </summary>
    int GetDigit(int num)
    {
        // Zero is handled apart because Log10(0) is negative infinity; 999 gives (int)2.9996 + 1 =
        // 3 digits.
        return num == 0 ? 1 : (int)Mathf.Log10(num) + 1;
    }
    
    /// <summary>
    /// このスクリプトを持つゲームオブジェクトを削除する
    /// </summary>
    void DestroyText()
    {
        Destroy(this.gameObject);
    }
}
