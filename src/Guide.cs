/*
 * Plays a one-shot guide gesture. The hand shrinks while the circle grows, then the whole object
 * glides to the target's position. The circle then fades and balloons outward, and finally the
 * object asks the game for the next hint position and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Guide : MonoBehaviour {
    public GameObject hand;
    public GameObject circle;
    void OnEnable()
    {
        this.gameObject.transform.SetSiblingIndex(4);
    }

    public void ShowAni(GameObject ori, GameObject end)
    {
        hand.transform.localScale = Vector3.one;
        circle.transform.localScale = Vector3.one;
        hand.transform.DOScale(Vector3.one * 0.8f, 0.5f);
        circle.transform.DOScale(Vector3.one * 1.2f, 0.5f).OnComplete(() =>
        {
            // Each stage starts from the previous tween's OnComplete, so the move begins only
            // after the 0.5s pulse, and the burst begins after the 2s glide.
            this.transform.DOLocalMove(end.transform.localPosition, 2.0f).OnComplete(() =>
            {
                hand.transform.DOScale(Vector3.one, 0.5f);
                circle.GetComponent<CanvasGroup>().DOFade(0, 1);
                circle.transform.DOScale(Vector3.one * 10, 1).OnComplete(()=> {
                    UISingleton<Game>.instance.GetHintPos();
                    Destroy(this.gameObject);
                });
            });
        });
    }
}
