/*
 * Puts a multiplication question in front of the purchase. A correct two-digit answer starts the
 * unlock purchase through the SDK. Wrong answers flash red and, after three misses, a new question
 * is drawn. A successful purchase sets the unlock and no-ads flags and runs the callback that the
 * caller stored.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TJ.DevKit;
using TJ;
using System;

public class Pay : MonoBehaviour
{
    public Text answer;
    public Text question;
    int a;
    int b;
    public int failTimes;
    Action callback;
    /// <summary>
    /// A null action leaves any earlier callback in place, so a later call without a callback still
    /// runs the last one on success.
    /// </summary>
    public void ShowPay(Action act = null)
    {
        this.gameObject.SetActive(true);
        answer.text = "";
        question.text = "";
        GetRandomQuestion();
        if(act!=null)
        {
            callback = act;
        }
    }

    

    public void GetRandomQuestion()
    {
        failTimes = 0;
        // Random.Range with integers excludes the upper bound, so both factors are 4 to 9 and the
        // product is 16 to 81.
        a = UnityEngine.Random.Range(4, 10);
        b = UnityEngine.Random.Range(4, 10);
        question.text = a.ToString() + " X " + b.ToString() + " =";
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }


    public void InputNum(int num)
    {
        answer.text += num;
        // Because every possible product has exactly two digits, the answer is checked as soon as
        // two digits have been entered. For example, 7 X 8 is checked once "56" is typed.
        if (answer.text.Length == 2)
        {
            if (answer.text.ToInt() == a * b)
            {
                TJIap.Param p = new TJIap.Param();
                p.product.price = 18;
                p.product.name = "关卡全解锁";
                p.product.description = "关卡全解锁";
                p.cbi.Add(TJ.DevKit.EventType.发放奖励, () => { OnPayResult(true); });
                p.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { OnPayResult(false); ; });
                TJIap.Purchase(p);
                Close();

            }
            else
            {
                Color c = Color.red;
                // Six yoyo loops of 0.15s flash the answer red for about 0.9s before it is
                // cleared.
                answer.DOColor(c, 0.15f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
                {
                    answer.text = "";
                    failTimes++;
                    // GetRandomQuestion resets failTimes, so every question allows three misses.
                    if (failTimes == 3)
                    {
                        GetRandomQuestion();
                    }
                });
            }
        }
        
    }


    public void OnPayResult(bool result)
    {
        if (result)
        {
            // A successful purchase grants both the level unlock and ad removal.
            GameManager.instance.UnlockLevel = true;
            GameManager.instance.NoAD = true;
            TJSDKBase.Instance.ShowToast("购买成功");
            if (callback != null)
            {
                Debug.Log("执行回调----------------");
                callback();
            }
        }
        else
        {
            TJSDKBase.Instance.ShowToast("购买失败");
        }
    }
}
