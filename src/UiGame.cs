/*
 * Drives the in-race HUD: a lazily created singleton panel that shows the case index, a progress
 * bar, a top-four leaderboard and a number countdown. SetShow shows the panel, fills the labels
 * and starts the player's opening animation, and SetScheduleRanking can be called again to refresh
 * the bar and board. The leaderboard and GetCurIndex rank the player and every AI car by their
 * progress count in descending order. Hide resets the player's progress and the bar, and hides or
 * shows the banner ad along with the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class UiGame : ItemBase {

    public static string UiName = "UI/UiGame";
    private static UiGame self;

    Text LbCoin;
    Text Lb_Case;
    Image Sp_Liner;
    Text[] TextList = new Text[4];
    Text LbNub;
    bool isani;
    Transform coinroot;

    /// <summary>
    /// Caches the child components by their path under the prefab, then hides the coin display and
    /// the panel, so callers must call SetShow before anything appears.
    /// </summary>
    public UiGame(Transform ts) {
        InitTrans (ts);
        LbCoin = ts.Find ("Coin_Root/Text").GetComponent<Text> ();
        coinroot = ts.Find ("Coin_Root");
        Lb_Case = ts.Find ("RoadSilderBg/Text").GetComponent<Text> ();
        Sp_Liner = ts.Find ("RoadSilderBg/RoadSilderCenter").GetComponent<Image> ();
        TextList [0] = ts.Find ("Body0/Text").GetComponent<Text> ();
        LbNub = ts.Find ("Nub").GetComponent<Text> ();
        for (int i = 0; i < TextList.Length; i++) {
            TextList [i] = ts.Find ("Body" + i + "/Text").GetComponent<Text> ();
        }
        coinroot.gameObject.SetActive (false);
        base.Hide ();
    }

    public static UiGame Self {
        get{ 
            if (self == null) {
                // The first access loads the prefab under the UI root; later accesses reuse the
                // same instance.
                GameObject go = BaseManage<ToolManager>.Self.LoadObj (UiName, GameManager.Self.UiRoot);
                self = new UiGame (go.transform);

            }
            return self;
        }

    }
    public void SetShow() {
        this.Show ();
        Lb_Case.text = ConfigManager.CurPlayerConfig.CaseIndex.ToString ();
        SetScheduleRanking ();
        PeopleController.Self.StartBeginAni ();
        LbNub.gameObject.SetActive (false);
    }

    /// <summary>
    /// Counts down from nub to 1 and scales each digit from 0 to 1 over one second, so nub = 3
    /// shows 3, 2, 1 over three seconds. While the panel is inactive, a step is skipped without
    /// waiting, and the action is then not run.
    /// </summary>
    IEnumerator StartNub(int nub,Action action) {
        LbNub.gameObject.SetActive (true);
        for (int i = nub-1; i >= 0; i--) {

            if (Father.activeSelf) {
                LbNub.transform.localScale = Vector3.zero;
                LbNub.text = (i + 1).ToString ();
                LbNub.transform.DOScale (1, 1);
                yield return new WaitForSeconds (1);
            }

        }
        if (Father.activeSelf) {
            action ();
        }
        LbNub.gameObject.SetActive (false);
        // Clearing the flag lets StartNubIe accept the next countdown.
        isani = false;
    }

    /// <summary>
    /// 开始倒计时播放音效
    /// </summary>
    /// <param name="nub">Nub.</param>
    /// <param name="action">Action.</param>
    public void StartNubIe(int nub,Action action ) {
        // The flag blocks a second countdown and sound while one is still running.
        if (isani == false) {
            SoundHelper.Self.PlaySound ("countdown", 2, 1f);
            isani = true;
            SoundHelper.Self.StartCoroutine (StartNub (nub, action));
        }
    }

    /// <summary>
    /// 设置比赛进度 + 比赛排名
    /// </summary>
    public void SetScheduleRanking() {
        // The bar shows the player's progress as a fraction of the main map count, so 5 of 20
        // fills 0.25.
        Sp_Liner.fillAmount = PeopleController.Self.CurNub / (float)MapManager.Self.MainMapNub;
        List<PeoItem> peoList = new List<PeoItem> ();
        peoList.Add(new PeoItem(PeopleController.Self.Name, PeopleController.Self.CurNub));
        for (int i = 0; i < AiManager.Self.AiCarList.Count; i++) {
            peoList.Add (new PeoItem (AiManager.Self.AiCarList [i].AiName, AiManager.Self.AiCarList [i].CurNub));
            peoList [peoList.Count - 1].coinnub = AiManager.Self.AiCarList [i].CoinNub;
        }
        peoList.Sort ((st1,st2)=> { 
            return st2.nub.CompareTo(st1.nub);
        });
        // Slots 1 to 3 are filled unconditionally, so there must be at least two AI cars.
        TextList [0].text ="1."+ peoList[0].name;
        TextList [1].text ="2."+ peoList[1].name;
        TextList [2].text ="3."+ peoList[2].name;



        // The fourth slot and its parent are shown only when there is a fourth racer.
        if (peoList.Count > 3) {
            TextList [3].text ="4."+ peoList [3].name;
            TextList [3].gameObject.SetActive (true);
            TextList [3].transform.parent.gameObject.SetActive (true);
        } else {
            TextList [3].gameObject.SetActive (false);
            TextList [3].transform.parent.gameObject.SetActive (false);
        }
    }



    /// <summary>
    /// 获取当前下标
    /// </summary>
    public int GetCurIndex(){
        List<PeoItem> peoList = new List<PeoItem> ();
        peoList.Add(new PeoItem(PeopleController.Self.Name, PeopleController.Self.CurNub));
        for (int i = 0; i < AiManager.Self.AiCarList.Count; i++) {
            peoList.Add (new PeoItem (AiManager.Self.AiCarList [i].AiName, AiManager.Self.AiCarList [i].CurNub));
            peoList [peoList.Count - 1].coinnub = AiManager.Self.AiCarList [i].CoinNub;
        }
        peoList.Sort ((st1,st2)=> { 
            return st2.nub.CompareTo(st1.nub);
        });
        // Matches by progress value and not by name, so an AI car with an equal count can take the
        // index that is returned.
        for (int i = 0; i < peoList.Count; i++) {
            if (peoList [i].nub == PeopleController.Self.CurNub) {
                return i;
            }
        }
        return 0;
    }

    public override void Hide ()
    {
        // The player's progress is cleared here so the next race starts with an empty bar.
        PeopleController.Self.CurNub = 0;
        Sp_Liner.fillAmount = 0;
        SdkManager.Self.RemoveBannerAd ();
        base.Hide ();
    }

    public override void Show ()
    {
        base.Show ();
        SdkManager.Self.PlayBannerAd ();
        // Applies the scale factors from GameManager on every show.
        this.transform.localScale = new Vector3 (GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
    }
}

/// <summary>
/// Holds one leaderboard entry: a name and a progress count. The coin count is set only for AI
/// entries.
/// </summary>
public class PeoItem {
    public string name;
    public int nub;
    public int coinnub;

    public PeoItem(string curname,int curnub) {
        name = curname;
        nub = curnub;
    }
}
