/*
 * Plays a coin burst on a shared overlay. Each ShowCoinAni call clones the hidden label and
 * CoinCount hidden coins at the start point, animates them in one DOTween sequence and destroys
 * the clones when it ends. FlyCount counts the runs still playing, and only the run that brings it
 * back to zero hides the overlay.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coins flying from a collect button to the menu's coin counter, with the amount shown where they
/// start. Each call flies its own coins, so calls may overlap.
/// </summary>
public class UiCoinAni : ItemBase
{
    public static string UiName = "UI/UiCoinAni";
    private static UiCoinAni self;
    private GameObject CoinObj;
    private GameObject TextObj;
    private int CoinCount = 6;
    private int FlyCount;

    public UiCoinAni(Transform ts)
    {
        InitTrans(ts);
        CoinObj = ts.Find("Coin").gameObject;
        TextObj = ts.Find("Lb_Nub").gameObject;
        // The originals stay hidden as templates; only their clones are ever shown.
        CoinObj.SetActive(false);
        TextObj.SetActive(false);
    }

    public static UiCoinAni Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiCoinAni(obj.transform);
            }
            return self;
        }
    }

    public void ShowCoinAni(Vector3 from, Vector3 to, string text)
    {
        Show();
        // Moving the overlay to the last sibling draws it above the other UI under the same
        // parent.
        transform.SetAsLastSibling();
        List<GameObject> showlist = new List<GameObject>();
        GameObject lb = GameObject.Instantiate(TextObj);
        lb.transform.SetParent(transform);
        lb.transform.position = from;
        lb.GetComponent<Text>().text = text;
        lb.SetActive(true);
        showlist.Add(lb);
        // The amount rises a little while the coins set off one after another.
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0, lb.transform.DOMoveY(from.y + 100, 0.8f));
        for (int i = 0; i < CoinCount; i++)
        {
            GameObject coin = GameObject.Instantiate(CoinObj);
            coin.transform.SetParent(transform);
            coin.transform.position = from + new Vector3(Random.Range(-60f, 60f), Random.Range(-60f, 60f), 0);
            coin.SetActive(true);
            showlist.Add(coin);
            // Coin i leaves at 0.1 × i s and flies for 0.6 s, so with six coins the last one lands
            // at 1.1 s. That is after the label's 0.8 s rise, and the clones are destroyed only
            // then.
            sequence.Insert(0.1f * i, coin.transform.DOMove(to, 0.6f).SetEase(Ease.InCubic));
        }
        FlyCount++;
        sequence.OnComplete(() =>
        {
            for (int i = 0; i < showlist.Count; i++)
            {
                GameObject.Destroy(showlist[i]);
            }
            FlyCount--;
            if (FlyCount == 0)
            {
                Hide();
            }
        });
    }
}
