/*
 * Shows floating damage numbers, shakes when hit and fades out on death. Start caches the
 * GameManager, the sprite and the first child, which is the canvas for damage text, so Damaged and
 * Dead need Start to have run. Damaged spawns the text and then a punch tween, and that tween's
 * completion snaps the object back to the position recorded in Start.
 */
using UnityEngine;
using DG.Tweening;

public class Earth : MonoBehaviour
{
    private GameManager gameManager;
    private SpriteRenderer spriteRenderer;
    private Vector3 startPosition;
    private GameObject wallCanvas;
    private float hight;
    public bool isDisappearing;
    private float alfa = 1;
    private float fadespeed = 0.04f;
    // Start is called before the first frame update

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        wallCanvas = this.transform.GetChild(0).gameObject;
        startPosition = this.transform.position;
        isDisappearing = false;
        // Fixed vertical offset handed to FloatingText for every damage number.
        hight = 55f;
    }

    // Update is called once per frame
    void Update()
    {
        // After Dead, alpha drops by 0.04 per frame and reaches 0 after about 25 frames; the
        // object is destroyed one second after Dead either way.
        if(isDisappearing == true)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alfa);
            alfa -= fadespeed;
        }
    }

    public void Damaged(string value)
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        damagetextobj.transform.SetParent(wallCanvas.transform);
        damagetextobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        damagetextobj.transform.localScale = new Vector3(1f, 1f, 1f);
        damagetextobj.GetComponent<FloatingText>().DisplayText(value, hight);
        PunchPosition();
    }


    void PunchPosition()
    {
        transform.DOPunchPosition(new Vector3(0.01f, 0, 0), 0.3f, 10, 1, false).OnComplete(PositionReset);
    }

    void PositionReset()
    {
        transform.position = startPosition;
    }

    public void Dead()
    {
        isDisappearing = true;
        Destroy(this.gameObject, 1f);
    }
}
