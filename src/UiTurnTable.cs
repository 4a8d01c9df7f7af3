/*
 * Prize wheel with eight slots. SetShow fills the slot labels and restores the saved spin counter.
 * PlayTurnTable picks a slot from a weighted list for the current counter. On the very first spin,
 * or after a successful video ad, it runs the coroutine that spins the wheel, advances the counter
 * and grants either coins or bonus time. Hide runs the callback passed to SetShow once and clears
 * it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTurnTable : ItemBase
{
    private static UiTurnTable self;

    public static string UiName = "UI/UiTurnTable";

    Transform AniRoot;        //动画父节点
    Button Bt_Play;       //播放按钮
    Button Bt_Close;    //关闭按钮
    Transform Center;    //中心的旋转
    /// <summary>
    /// Spin counter from PlayerPrefs "PlayCount", cycling 0 to 4; it picks which weighted slot list
    /// is used.
    /// </summary>
    int curindex;    //播放的索引
    GameObject[] BtIcon = new GameObject[2];    //按钮的icon
    /// <summary>
    /// Per-slot prize values, replaced in the constructor; values of 1000 and above are bonus
    /// durations in seconds, and smaller ones are passed to ConfigManager.GetOfflineReward for a
    /// coin amount.
    /// </summary>
    int[] nubpar = new int[8];    //数量的参数
    Text[] textlist = new Text[8];    //文本显示的数组

    public UiTurnTable(Transform ts) {
        InitTrans(ts);
        AniRoot = ts.Find("Root");
        Bt_Play = AniRoot.Find("Bt_Play").GetComponent<Button>();
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Center = AniRoot.Find("Center");
        BtIcon[0] = AniRoot.Find("Bt_Play/Lb_Play").gameObject;
        BtIcon[1] = AniRoot.Find("Bt_Play/Mv_Icon").gameObject;
        Bt_Play.onClick.AddListener(() => {
            PlayTurnTable();
        });
        Bt_Close.onClick.AddListener(() => {
            Hide();
        });
        for (int i = 0; i < textlist.Length; i++)
        {
            textlist[i] = AniRoot.Find("Item" + i + "/Text").GetComponent<Text>();
        }
        nubpar = new int[] { 1800,180,3600,300,7200,480,600,900 };
    }
    /// <summary>
    /// UI的单例 不适用于预制体
    /// </summary>
    public static UiTurnTable Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiTurnTable(obj.transform);
            }
            return self;
        }
    }   
    /// <summary>
    /// 设置显示
    /// </summary>
    public void SetShow(Action action = null) {
        callback = action;
        isplaying = false;
        for (int i = 0; i < nubpar.Length; i++)
        {
            string nub = string.Empty;
            // The three duration slots get fixed labels; the others show the coin amount formatted
            // by GetUnitText.
            if (nubpar[i] == 1800)
            {
                nub = "半小时的双倍";
            }
            else if (nubpar[i] == 3600)
            {
                nub = "一小时的双倍";
            }
            else if (nubpar[i] == 7200)
            {
                nub = "两小时的双倍";
            }
            else
            {
                nub = ConfigManager.GetOfflineReward(nubpar[i]).GetUnitText();
            }           
            textlist[i].text = nub;
        }
        Bt_Close.gameObject.SetActive(true);
        Center.eulerAngles = Vector3.zero;
        // GetInt returns 0 when the key is missing, so a first-time player starts on list 0.
        curindex = PlayerPrefs.GetInt("PlayCount");
        // Before any spin the play button shows its label icon; later spins need an ad and show
        // the video icon unless GameManager.Self.SwitchMohu is set.
        if (!PlayerPrefs.HasKey("PlayCount"))
        {
            BtIcon[0].SetActive(true);
            BtIcon[1].SetActive(false);
        }
        else
        {
            if (GameManager.Self.SwitchMohu)
            {
                BtIcon[0].SetActive(true);
                BtIcon[1].SetActive(false);
            }
            else
            {
                BtIcon[0].SetActive(false);
                BtIcon[1].SetActive(true);
            }
        }    

        Show();
    }


    bool isplaying;
    Action callback;
    /// <summary>
    /// 播放转盘
    /// </summary>
    public void PlayTurnTable() {

        // Close is hidden for the whole spin and restored when the spin ends or the ad fails.
        Bt_Close.gameObject.SetActive(false);
        List<int> tmp = new List<int>();
        if (curindex == 0)
        {
            // Each list has ten entries, so each slot's chance is its count in tenths; with
            // counter 0, slots 1 and 3 each have 3/10, slot 5 has 2/10, slots 6 and 7 have 1/10
            // each, and slots 0, 2 and 4 never win.
            tmp.Add(1);
            tmp.Add(1);
            tmp.Add(1);
            tmp.Add(3);
            tmp.Add(3);
            tmp.Add(3);
            tmp.Add(5);
            tmp.Add(5);
            tmp.Add(6);
            tmp.Add(7);
        }
        else if (curindex == 1)
        {
            tmp.Add(0);
            tmp.Add(0);
            tmp.Add(1);
            tmp.Add(1);
            tmp.Add(5);
            tmp.Add(5);
            tmp.Add(6);
            tmp.Add(6);
            tmp.Add(7);
            tmp.Add(7);
        }
        else if (curindex == 2)
        {
            tmp.Add(0);
            tmp.Add(0);
            tmp.Add(3);
            tmp.Add(3);
            tmp.Add(5);
            tmp.Add(5);
            tmp.Add(6);
            tmp.Add(6);
            tmp.Add(7);
            tmp.Add(7);
        }
        else if (curindex == 3)
        {
            tmp.Add(0);
            tmp.Add(0);
            tmp.Add(2);
            tmp.Add(2);
            tmp.Add(4);
            tmp.Add(4);
            tmp.Add(1);
            tmp.Add(1);
            tmp.Add(7);
            tmp.Add(7);
        }
        else if (curindex == 4)
        {
            tmp.Add(0);
            tmp.Add(0);
            tmp.Add(2);
            tmp.Add(2);
            tmp.Add(4);
            tmp.Add(4);
            tmp.Add(6);
            tmp.Add(6);
            tmp.Add(7);
            tmp.Add(7);
        }
        // Random.Range with int bounds excludes the upper bound, so any of the ten entries can be
        // picked.
        int endindex = tmp[UnityEngine.Random.Range(0,tmp.Count)];

        // The very first spin is free; every later one runs only if the video ad reports success.
        if (!PlayerPrefs.HasKey("PlayCount"))
        {
            BaseManage<ToolManager>.Self.StartCoroutine(PlayTurnTable(endindex));
        }
        else
        {
            SdkManager.Self.PlayVideoAd((bool state) =>
            {
                if (state)
                {
                    BaseManage<ToolManager>.Self.StartCoroutine(PlayTurnTable(endindex));
                }
                else
                {
                    UiTip.Self.SetShow("广告播放失败");
                    Bt_Close.gameObject.SetActive(true);
                }
            });
        }        
    }
   
    public IEnumerator PlayTurnTable(int endindex) {
        // The isplaying guard drops a second start while a spin is running; SetShow also clears
        // it.
        if (!isplaying)
        {
            isplaying = true;
            Center.DORotate(new Vector3(0,0,-450 * 4), 1,RotateMode.FastBeyond360).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1);
            Center.DORotate(new Vector3(0, 0, -360 * 3), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.8f);
            // Slots are 45 degrees apart, so the final tween lands at endindex * -45 with 0.05 s
            // per slot; for slot 6 that is -270 degrees over 0.3 s.
            Center.DORotate(new Vector3(0, 0, endindex * -45), endindex * 0.05f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            yield return new WaitForSeconds(endindex * 0.05f);
            // The counter advances 0, 1, 2, 3, 4, then wraps to 0 and is saved for the next
            // opening.
            curindex = curindex + 1;
            if (curindex > 4)
            {
                curindex = 0;
            }
            PlayerPrefs.SetInt("PlayCount", curindex);
            if (!PlayerPrefs.HasKey("PlayCount"))
            {
                BtIcon[0].SetActive(true);
                BtIcon[1].SetActive(false);
            }
            else
            {
                if (GameManager.Self.SwitchMohu)
                {
                    BtIcon[0].SetActive(true);
                    BtIcon[1].SetActive(false);
                }
                else
                {
                    BtIcon[0].SetActive(false);
                    BtIcon[1].SetActive(true);
                }
            }             
            // Values under 1000 pay coins with a fly-to-counter animation; larger ones add bonus
            // seconds to buff 9999, so 3600 added to an existing buff with NeedTime 1800 gives
            // 5400.
            if (nubpar[endindex] < 1000)
            {
                BigInt nub = ConfigManager.GetOfflineReward(nubpar[endindex]);
                ConfigManager.UpdateCoin(nub, true);         
                UiCoinAni.Self.ShowCoinAni(Bt_Play.transform.position, UiGameBegin.Self.coinroot.position, nub.GetUnitText());
            }          
            else {
                if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(9999))
                {
                    ConfigManager.CurPlayerConfig.bufConfig[9999].NeedTime = ConfigManager.CurPlayerConfig.bufConfig[9999].NeedTime + nubpar[endindex];
                }
                else
                {
                    // Created with the slot value as its time when the player has no buff 9999
                    // yet.
                    ConfigManager.CurPlayerConfig.bufConfig.Add(9999, new BufItem(9999,9999, nubpar[endindex],0,9999,3));
                }
                UiTip.Self.SetShow("恭喜获得加成时间");
            }         
            isplaying = false;
            Bt_Close.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("正在转点立马");
        }
    }



    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        SdkManager.Self.PlayBannerAd();
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        UiGameBegin.Self.SetRed();
        SdkManager.Self.RemoveBannerAd();
        // The callback runs once before the close tween starts and is cleared, so a later Hide
        // does not repeat it.
        if (callback != null) {
            callback();
            callback = null;
        }
        // base.Hide runs only after the 0.5 s shrink tween completes.
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() => {           
            base.Hide();
        });
    }
    
}
