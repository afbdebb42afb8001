/*
 * Runs an endless tap-prompt loop. Over 1s the hand shrinks, the circle grows and the circle
 * fades. Everything is then reset and the animation restarts itself from its own completion
 * callback.
 */
using UnityEngine;
using DG.Tweening;

public class Point : MonoBehaviour {
    public GameObject hand;
    public GameObject circle;
    void OnEnable()
    {
    }

    public void ShowAni()
    {
        hand.transform.DOScale(Vector3.one * 0.6f, 1.0f);
        circle.transform.DOScale(Vector3.one * 1.5f, 1.0f);
        // The recursion is driven only by the fade's completion, so the loop lasts as long as the
        // tweens keep completing.
        circle.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(()=> {
            hand.transform.localScale = Vector3.one;
            circle.transform.localScale = Vector3.one;
            circle.GetComponent<CanvasGroup>().alpha = 1;
            ShowAni();
        });
    }
}
