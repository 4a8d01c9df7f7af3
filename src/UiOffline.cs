/*
 * Offline-earnings pop-up kept as a lazily created singleton. SetShow stores the amount, and when
 * DirectlyTo is set it credits that amount at once and marks it Paid. Collect and the video-ad
 * Double button then credit only what is still owed. Hiding shrinks the panel, and once the tween
 * ends it may roll a random car event through UiGameBegin.SetRamCar.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiOffline : ItemBase
{
    public static string UiName = "UI/UiOffline";
    private static UiOffline self;
    private Button Bt_Get;
    private Button Bt_Double;
    private BigInt CurEarn;
    /// <summary>
    /// Set from DirectlyTo; when true, CurEarn is already credited, so ClickGet adds nothing and a
    /// successful ClickDouble adds only one more CurEarn.
    /// </summary>
    private bool Paid;
    private Text Lb_Earn;
    private Button Bt_Close;
    private Transform AniRoot;

    public UiOffline(Transform ts)
    {
        InitTrans(ts);
        AniRoot = transform.Find("Root");
        Bt_Get = AniRoot.Find("Bt_Get").GetComponent<Button>();
        Bt_Double = AniRoot.Find("Bt_Double").GetComponent<Button>();
        Bt_Get.onClick.AddListener(ClickGet);
        Bt_Double.onClick.AddListener(ClickDouble);
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Bt_Close.onClick.AddListener(ClickClose);
        Lb_Earn = AniRoot.Find("Lb_Nub").GetComponent<Text>();
        // When video ads are not needed, the double button is hidden and Collect is moved to x =
        // 0, keeping its height.
        if (!SdkManager.Self.isneedplaymv)
        {
            Bt_Double.gameObject.SetActive(false);
            Bt_Get.transform.localPosition = new Vector3(0, Bt_Get.transform.localPosition.y, 0);
        }
    }

    public static UiOffline Self
    {
        get
        {
            if (self == null)
            {
                var obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiOffline(obj.transform);
            }

            return self;
        }
    }

    private void ClickClose()
    {
        Hide();
    }

    /// <summary>
    /// With DirectlyTo set, coins are credited right away; Collect then pays nothing more and the
    /// ad button only the second half of the double.
    /// </summary>
    public void SetShow(BigInt Earn, bool DirectlyTo = false)
    {
        CurEarn = Earn;
        Paid = DirectlyTo;
        Show();
        Lb_Earn.text = Earn.GetUnitText();
        if (DirectlyTo)
        {
            ConfigManager.UpdateCoin(CurEarn);
        }
    }

    void ClickDouble()
    {
        SdkManager.Self.PlayVideoAd(state =>
        {
            if (state)
            {
                SoundHelper.Self.PlaySound("offline");
                // Only the doubled amount is credited in all, never the base amount on top of it.
                // On ad failure the pop-up stays open so the player can still collect.
                ConfigManager.UpdateCoin(Paid ? CurEarn : CurEarn * 2);
                // The animation label always shows the doubled amount, also when only CurEarn is
                // added here because Paid is set.
                UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, (CurEarn * 2).GetUnitText());
                Hide();
            }
            else
            {
                UiTip.Self.SetShow("广告播放失败");
            }
        });
    }

    void ClickGet()
    {
        SoundHelper.Self.PlaySound("offline");
        if (!Paid)
        {
            ConfigManager.UpdateCoin(CurEarn);
        }
        UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, CurEarn.GetUnitText());
        Hide();
    }

    public override void Show()
    {
        base.Show();
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient),
            0.3f).SetEase(Ease.InBack);
    }

    public override void Hide()
    {
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            var times = 0;
            // The code works on a copy, so removing ids 23 to 26 leaves the player's CarList
            // untouched while leaving those cars out of the count.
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

            // With int arguments UnityEngine.Random.Range excludes the upper bound, so times is 0
            // to 9 and an event is requested in 9 of 10 rolls. The roll is skipped with one or no
            // counted car, and also once ramcarnub, which UiRandomCar.SetShow raises on each
            // showing, reaches 2.
            if (cars.Count > 1 && PlayerPrefs.GetInt("ramcarnub") < 2)
            {
                times = Random.Range(0, 10);
            }

            // Keys 444 and 445 are the buffs UiRandomCar.SetShow adds for type 1 and 2 events, so
            // while either exists no new event is requested.
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444) || ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
            {
                times = 0;
            }

            if (times != 0)
            {
                UiGameBegin.Self.SetRamCar(1);
            }

            // Deactivation comes last, inside the tween callback, after any SetRamCar call.
            base.Hide();
        });
    }
}
