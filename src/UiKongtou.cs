/*
 * Airdrop pop-up kept as a lazily created singleton whose prefab is loaded under GameManager's UI
 * root the first time Self is read. SetShow picks one of two sub-panels. Root0 offers a video ad
 * that pays one hour of offline reward and adds buff 999. Root1 is used whenever any buff has Type
 * 2 and shows a countdown. The countdown label is fed by GameManager's UpdateKongtouBuf event, and
 * Show and Hide pair a banner ad with a scale tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiKongtou : ItemBase
{
    public static string UiName = "UI/UiKongtou";
    private static UiKongtou self;
    private Button Bt_Close;

    private Button Bt_Get;
    private Button Bt_Ok;
    private Text Lb_Time;
    private Text Lb_Earn;
    private Text Lb_BtEarn;
    private Transform AniRoot;

    /// <summary>
    /// Root0 is the offer panel and Root1 the countdown panel; SetShow keeps exactly one of them
    /// active.
    /// </summary>
    private Transform[] root = new Transform[2];

    public UiKongtou(Transform ts)
    {
        InitTrans(ts);
        AniRoot = ts.Find("Root");
        root[0] = AniRoot.Find("Root0");
        root[1] = AniRoot.Find("Root1");
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Lb_Earn = AniRoot.Find("Root0/Lb_Tip3").GetComponent<Text>();
        Lb_BtEarn = AniRoot.Find("Root0/Bt_Get/Text1").GetComponent<Text>();
        Lb_Time = AniRoot.Find("Root1/Time").GetComponent<Text>();
        Bt_Get = AniRoot.Find("Root0/Bt_Get").GetComponent<Button>();
        Bt_Ok = AniRoot.Find("Root1/Button").GetComponent<Button>();
        Bt_Ok.onClick.AddListener(ClickOk);
        Bt_Close.onClick.AddListener(ClickClose);
        Bt_Get.onClick.AddListener(ClickGetPrize);
        // Each instance subscribes here, and the handler writes Lb_Time whether or not the panel
        // is visible.
        GameManager.Self.UpdateKongtouBuf += UpdateTime;
    }

    public static UiKongtou Self
    {
        get
        {
            if (self == null)
            {
                var obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiKongtou(obj.transform);
            }
            return self;
        }
    }

    private void ClickGetPrize()
    {
        // Hide runs right after the ad is requested, so the panel closes without waiting; the
        // callback credits the reward or reports failure later.
        SdkManager.Self.PlayVideoAd(state =>
        {
            // The coins and buff 999 are applied only when the ad reports success; on failure only
            // the tracking call and a tip run.
            if (state)
            {
                SdkManager.Self.DotCallAndroid(4, 1, 1, 8);
                ConfigManager.UpdateCoin(ConfigManager.GetOfflineReward(3600));
                ConfigManager.CurPlayerConfig.bufConfig.Add(999, new BufItem(999, -1, 10800, 0, 2, 1));
            }
            else
            {
                SdkManager.Self.DotCallAndroid(4, 1, 2, 8);
                UiTip.Self.SetShow("广告播放失败");
            }
        });
        Hide();
    }

    private void ClickOk()
    {
        Hide();
    }

    private void UpdateTime(int BuildIndex, float UseTime, float NeedTime)
    {
        var s = string.Empty;
        // Fractional seconds are dropped from both values before subtracting, so 10.9 needed and
        // 3.2 used leave 7 seconds.
        var remaining = (int) NeedTime - (int) UseTime;

        // Builds h:mm:ss and leaves out the hour part when it is zero: 3725 s gives 1:02:05, 45 s
        // gives 00:45, and hours are not padded.
        var t = remaining / 3600;
        if (t > 0)
        {
            s += t + ":";
        }

        t = remaining % 3600 / 60;
        if (t > 0)
        {
            // Single-digit minutes get a leading zero, while zero minutes take the else branch and
            // print 00:.
            if (t.ToString().Length < 2)
            {
                s += "0";
            }

            s += t + ":";
        }
        else
        {
            s += "00:";
        }

        t = remaining % 60;
        if (t.ToString().Length < 2)
        {
            s += "0";
        }

        s += t + "";
        Debug.Log(s);
        Lb_Time.text = s;
    }


    private void ClickClose()
    {
        SoundHelper.Self.PlaySound("buttonx");
        Hide();
    }

    public override void Show()
    {
        base.Show();
        SdkManager.Self.PlayBannerAd();
        // Starting from zero scale lets the tween grow the panel to the GameManager scale factors
        // over 0.3 s.
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InBack);
    }

    public override void Hide()
    {
        // The banner removal and SetRed call happen at once; only the deactivation waits for the
        // 0.5 s shrink.
        SdkManager.Self.RemoveBannerAd();
        UiGameBegin.Self.SetRed();
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            base.Hide();
        });
    }

    public void SetShow()
    {
        Show();
        // Both labels show the same one-hour offline reward that ClickGetPrize credits.
        Lb_BtEarn.text = ConfigManager.GetOfflineReward(3600).GetUnitText();
        Lb_Earn.text = ConfigManager.GetOfflineReward(3600).GetUnitText();
        var isHaveKongtouBuf = false;
        // Any buff with Type 2 counts, not only key 999, and the search stops at the first match.
        foreach (var buf in ConfigManager.CurPlayerConfig.bufConfig)
        {
            if (buf.Value.Type == 2)
            {
                isHaveKongtouBuf = true;
                break;
            }
        }

        if (isHaveKongtouBuf)
        {
            root[0].gameObject.SetActive(false);
            root[1].gameObject.SetActive(true);
        }
        else
        {
            root[0].gameObject.SetActive(true);
            root[1].gameObject.SetActive(false);
        }
    }
}
