/*
 * Shows the losing end-of-race panel. SetShow prices a payout from the coins the player collected,
 * stops the AI and the player, and opens the panel. From there the player either takes the payout
 * (ClickGet) or watches a video ad for double (ClickDouble). Both paths credit coins, return to
 * UiGameBegin, hide UiGame, call SetNext(false) and fly coins to the menu's coin root. Only the
 * take path may also ask the menu to offer a random car.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiEndLose : ItemBase
{
    private static UiEndLose self;
    public static string UiName = "UI/UiEndLose";
    private Text LbCoin;
    private Button Bt_Get;
    private Button Bt_Double;
    private BigInt Payout;

    private Transform AniRoot;
    public UiEndLose(Transform ts)
    {
        InitTrans(ts);
        AniRoot = transform.Find("Root");
        Bt_Get = AniRoot.Find("Bt_Get").GetComponent<Button>();
        Bt_Double = AniRoot.Find("Button").GetComponent<Button>();
        LbCoin = AniRoot.Find("Lb_Coin").GetComponent<Text>();
        Bt_Get.onClick.AddListener(ClickGet);
        Bt_Double.onClick.AddListener(ClickDouble);
        // Calls the base Hide directly so the panel starts inactive without running the override's
        // shrink tween.
        base.Hide();
    }

    public static UiEndLose Self
    {
        get
        {
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiEndLose(go.transform);
            }
            return self;
        }
    }

    private void ClickDouble()
    {
        // Pays double after a watched video ad, as the win screen does, and the flying coins show
        // the doubled amount.
        SdkManager.Self.PlayVideoAd((bool state) =>
        {
            if (state)
            {
                // Coins and navigation happen only after a successful ad; a failed ad leaves the
                // panel open with a tip.
                ConfigManager.UpdateCoin(Payout*2, true);
                UiGameBegin.Self.SetShow();
                UiGame.Self.Hide();
                GameManager.Self.SetNext(false);
                UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, (Payout*2).GetUnitText());
                Hide();
            }
            else
            {
                UiTip.Self.SetShow("广告播放失败");
            }
        });
    }

    private void ClickGet()
    {
        ConfigManager.UpdateCoin(Payout, true);
        UiGameBegin.Self.SetShow();
        UiGame.Self.Hide();
        GameManager.Self.SetNext(false);
        UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, Payout.GetUnitText());
        int nub = 0;
        // Works on a copy, so removing cars 23 to 26 never changes the player's CarList.
        Dictionary<int, UseCar> cars = new Dictionary<int, UseCar>();
        foreach (var item in ConfigManager.CurPlayerConfig.CarList)
        {
            cars.Add(item.Key, item.Value);
        }
        if (cars.ContainsKey(23))
        {
            cars.Remove(23);
        }
        if (cars.ContainsKey(24))
        {
            cars.Remove(24);
        }
        if (cars.ContainsKey(25))
        {
            cars.Remove(25);
        }
        if (cars.ContainsKey(26))
        {
            cars.Remove(26);
        }
        // Random.Range with int bounds excludes the maximum, so nub is 0, 1 or 2. The offer
        // therefore comes two times in three, and only when more than one other car remains and
        // the PlayerPrefs count "ramcarnub" is below 2.
        if (cars.Count > 1 && PlayerPrefs.GetInt("ramcarnub") < 2)
        {
            nub = Random.Range(0, 3);
        }
        if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444) || 
            ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
        {
            // Owning buff 444 or 445 cancels the offer whatever was rolled.
            nub = 0;
        }
        if (nub != 0)
        {
            UiGameBegin.Self.SetRamCar(2);
        }
        Hide();
    }



    public void SetShow()
    {
        // Returns if either end panel is already showing, so at most one of them opens and Payout
        // is not recomputed.
        if(UiEnding.Self.Father.activeSelf)
        {
            return;
        }
        if(Father.activeSelf)
        {
            return;
        }
        // A tenth of the offline reward for the coins collected; unlike the win screen, there is
        // no placement bonus.
        Payout = ConfigManager.GetOfflineReward(PeopleController.Self.CoinNub)/10;
        LbCoin.text = Payout.GetUnitText();
        AiManager.Self.StopAiRun();
        PeopleController.Self.StopGame();
        Show();
        // Stops GameManager's coroutines after the panel opens, halting any race routines still
        // running.
        GameManager.Self.StopAllCoroutines();
    }

    public override void Show()
    {
        base.Show();
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }

    public override void Hide()
    {
        
        // The panel stays active until the 0.5 s shrink completes.
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            base.Hide();
        });
    }
}
