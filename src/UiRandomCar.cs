/*
 * Random car event pop-up kept as a lazily created singleton that starts hidden. SetShow fills in
 * the event for one car from a ramcaritem. The item's type, 1 to 4, selects the icons, tip text
 * and buttons. SetShow counts each showing in PlayerPrefs and records a buff at once for types 1
 * and 2. ClickOk applies the coin effect of types 3 and 4, the close button calls it too, and type
 * 2 instead offers a video ad that removes its buff.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiRandomCar : ItemBase
{
    public static string UiName = "UI/UiRandomCar";
    private static UiRandomCar self;
    private Transform AniRoot;
    private Text Lb_Head;
    private Text Lb_Tip;
    private Text Lb_Main;
    private Button Bt_Ok;
    private Button Bt_Mv;
    private Image CarImg;
    private ramcaritem curconfig;
    private Button Bt_Close;

    private GameObject[] IconList0 = new GameObject[4];
    private GameObject[] IconList1 = new GameObject[4];

    private int curtype = -1;

    public UiRandomCar(Transform ts)
    {
        InitTrans(ts);
        AniRoot = ts.Find("Root");
        for (int i = 0; i < IconList0.Length; i++)
        {
            IconList0[i] = AniRoot.Find("Tip" + i).gameObject;
            IconList1[i] = AniRoot.Find("Icon" + i).gameObject;
        }

        Lb_Head = AniRoot.Find("CarHead").GetComponent<Text>();
        Lb_Tip = AniRoot.Find("Lb_Tip0").GetComponent<Text>();
        Lb_Main = AniRoot.Find("Lb_Value").GetComponent<Text>();
        Bt_Ok = AniRoot.Find("Bt_Ok").GetComponent<Button>();
        Bt_Mv = AniRoot.Find("Bt_Mv").GetComponent<Button>();
        CarImg = AniRoot.Find("Icon").GetComponent<Image>();
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Bt_Ok.onClick.AddListener(ClickOk);
        Bt_Mv.onClick.AddListener(ClickMv);
        Bt_Close.onClick.AddListener(ClickOk);
        // base.Hide is used so construction skips the shrink tween and the SetCarRamIcon call in
        // the override.
        base.Hide();
    }

    public static UiRandomCar Self
    {
        get
        {
            if (self == null)
            {
                var obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiRandomCar(obj.transform);
            }

            return self;
        }
    }

    public void SetShow(ramcaritem config, int type)
    {
        curtype = type;
        curconfig = config;
        // GetInt returns 0 when the key is absent, so the first showing stores 1; UiOffline.Hide
        // stops rolling new events once this reaches 2.
        var times = PlayerPrefs.GetInt("ramcarnub");
        PlayerPrefs.SetInt("ramcarnub", times + 1);
        for (int i = 0; i < IconList0.Length; i++)
        {
            // Only index type - 1 is shown in both icon lists, so type 3 shows Tip2 and Icon2, and
            // a type outside 1 to 4 hides them all.
            if (i == config.type - 1)
            {
                IconList0[i].SetActive(true);
                IconList1[i].SetActive(true);
            }
            else
            {
                IconList0[i].SetActive(false);
                IconList1[i].SetActive(false);
            }
        }

        Lb_Head.text = ConfigManager.ClientCarConfig[config.carid].name + "事件";
        // Types 1 and 2 announce a one-hour price change of +50% or -30%. Types 3 and 4 announce
        // half an hour or one hour of earnings, the durations ClickOk passes. Any other type
        // leaves the previous tip text.
        if (config.type == 1)
        {
            Lb_Tip.text = ConfigManager.ClientCarConfig[config.carid].name + "售价提升50%\u00A0持续一小时";
        }
        else if (config.type == 2)
        {
            Lb_Tip.text = ConfigManager.ClientCarConfig[config.carid].name + "售价降低30%\u00A0持续一小时";
        }
        else if (config.type == 3)
        {
            Lb_Tip.text = ConfigManager.ClientCarConfig[config.carid].name + "大量退货 赔付半小时收益";
        }
        else if (config.type == 4)
        {
            Lb_Tip.text = ConfigManager.ClientCarConfig[config.carid].name + "订单暴增 获得1小时收益";
        }

        Lb_Main.text = config.str;
        CarImg.sprite = Resources.Load<Sprite>("Car2dTex/" + ConfigManager.ClientCarConfig[config.carid].pic);
        // A type 2 event shows only the video button and every other type only OK; without video
        // ads, a type 2 event is left with just the close button.
        if (config.type == 2)
        {
            Bt_Ok.gameObject.SetActive(false);
            Bt_Mv.gameObject.SetActive(true);
        }
        else
        {
            Bt_Ok.gameObject.SetActive(true);
            Bt_Mv.gameObject.SetActive(false);
        }

        if (config.type == 1)
        {
            // An existing 444 or 445 buff is kept as it is, so a repeat event of the same type
            // does not replace it.
            if (!ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444))
            {
                ConfigManager.CurPlayerConfig.bufConfig.Add(444,
                    new BufItem(444, config.carid, 3600, config.type, 9999, 1));
            }
        }
        else if (config.type == 2)
        {
            if (!ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
            {
                ConfigManager.CurPlayerConfig.bufConfig.Add(445,
                    new BufItem(445, config.carid, 3600, config.type, 9999, 1));
            }
        }

        if (!SdkManager.Self.isneedplaymv)
        {
            Bt_Mv.gameObject.SetActive(false);
        }

        Show();
    }

    public void ClickOk()
    {
        // Type 3 passes half an hour of this car's offline reward with the false flag, capped at
        // the current coin balance: with 500 coins and a reward of 1200, 500 is passed.
        if (curconfig.type == 3)
        {
            var nub = ConfigManager.GetCurCarOfflineReward(curconfig.carid, 1800);
            if (ConfigManager.CurPlayerConfig.Coin >= nub)
            {
                ConfigManager.UpdateCoin(nub, false);
            }
            else
            {
                ConfigManager.UpdateCoin(ConfigManager.CurPlayerConfig.Coin, false);
            }
        }
        else if (curconfig.type == 4)
        {
            // Type 4 credits one hour of this car's offline reward and plays the coin animation,
            // while types 1 and 2 only close.
            var nub = ConfigManager.GetCurCarOfflineReward(curconfig.carid, 3600);
            ConfigManager.UpdateCoin(nub);
            UiCoinAni.Self.ShowCoinAni(Bt_Ok.transform.position, UiGameBegin.Self.coinroot.position, nub.GetUnitText());
        }

        Hide();
    }

    public void ClickMv()
    {
        // Hide is called right after the ad is requested, so the panel closes before the result;
        // on success buff 445 is removed.
        SdkManager.Self.PlayVideoAd(state =>
        {
            if (state)
            {
                if (curconfig.type == 2)
                {
                    ConfigManager.CurPlayerConfig.bufConfig.Remove(445);
                }
            }
            else
            {
                UiTip.Self.SetShow("广告播放失败");
            }
        });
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
            UiGameBegin.Self.SetCarRamIcon();
            base.Hide();
        });
    }

    public void CaseLoaded(string name, float seconds)
    {
    }
}
