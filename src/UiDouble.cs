/*
 * Runs a popup that lets the player watch a video ad to extend a timed buff stored under key 555
 * in the player config, and shows that buff's remaining time. The Self property loads the prefab
 * under GameManager's UiRoot on first use and builds the single instance. The constructor
 * subscribes UpdateTime to GameManager's UpdateDoubleBuf event so the label follows the countdown.
 * Show and Hide scale the Root transform in and out with DOTween, and Hide also calls
 * UiGameBegin.SetRed before the panel goes inactive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiDouble : ItemBase
{
    private static UiDouble self;
    public static string UiName = "UI/UiDouble";
    private Button Bt_Close;
    private Button Bt_Get;
    private Text Lb_GetEarn;
    private BigInt CurEarn;
    private Transform AniRoot;
    public UiDouble(Transform ts)
    {
        InitTrans(ts);
        AniRoot = ts.Find("Root");
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Bt_Get = AniRoot.Find("Bt_Get").GetComponent<Button>();
        Lb_GetEarn = AniRoot.Find("Lb_Time").GetComponent<Text>();
        Bt_Close.onClick.AddListener(ClickClose);
        Bt_Get.onClick.AddListener(GetClick);
        // The handler is added only here, and Self builds the instance once, so it is subscribed a
        // single time.
        GameManager.Self.UpdateDoubleBuf += UpdateTime;
    }

    public static UiDouble Self
    {
        get
        {
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiDouble(go.transform);
            }
            return self;
        }
    }
    private void UpdateTime(int BuildIndex, float UseTime, float NeedTime)
    {
        string s = string.Empty;
        // Both times are cut to whole seconds before subtracting, so 100.9 needed and 40.5 used
        // give 60 seconds.
        int t = (int)NeedTime - (int)UseTime;

        // Hours appear only when nonzero. For example, t = 3725 gives h = 1, m = 2, x = 5 and the
        // text "1:02:05", while t = 65 gives "01:05".
        int h = t / 3600;
        if (h > 0)
        {
            s = s + h + ":";
        }

        int m = t % 3600 / 60;
        if (m > 0)
        {
            // Pads a single-digit minute with a leading zero; zero minutes take the "00:" branch
            // instead.
            if (m.ToString().Length < 2)
            {
                s += '0';
            }
            s = s + m + ":";
        }
        else
        {
            s += "00:";
        }
        int x = t % 60;
        if (x.ToString().Length < 2)
        {
            s += '0';
        }
        s = s + x + string.Empty;
        Lb_GetEarn.text = s;
    }

    private void GetClick()
    {
        SdkManager.Self.PlayVideoAd(
            (bool state) =>
            {
                
                if (state)
                {
                    if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
                    {
                        BufItem buf = ConfigManager.CurPlayerConfig.bufConfig[555];
                        // Carries over the time still left, then adds an hour and caps the total
                        // at 43200 seconds. For example, NeedTime 5000 with UseTime 2000 leaves
                        // 3000, which becomes 6600; 42000 left would become 45600 and be capped to
                        // 43200.
                        buf.NeedTime -= buf.UseTime;
                        buf.UseTime = 0;
                        buf.NeedTime += 3600;
                        if (buf.NeedTime >= 43200)
                        {
                            buf.NeedTime = 43200;
                        }
                        // Storing the item back keeps the change even if BufItem is a value type.
                        ConfigManager.CurPlayerConfig.bufConfig[555] = buf;
                    }
                    else
                    {
                        ConfigManager.CurPlayerConfig.bufConfig.Add(555, new BufItem(555, 999, 3600, 0, 3, 2));
                    }
                    
                }
                else
                {
                    UiTip.Self.SetShow("广告播放失败");
                }
            }
            );
    }

    private void ClickClose()
    {
        SoundHelper.Self.PlaySound("buttonx", 2);
        Hide();
    }

    public void SetShow()
    {
        

        // Placeholder text until the next UpdateDoubleBuf event rewrites it.
        Lb_GetEarn.text = "00:00";
        Show();

    }
    public override void Show()
    {
        base.Show();
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }

    public override void Hide()
    {
        // Runs at the start of the hide, before the shrink tween begins.
        UiGameBegin.Self.SetRed();
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            
            // Deactivation waits for the 0.5 s shrink to finish, so the panel stays visible while
            // it animates.
            base.Hide();
        });
    }
}
