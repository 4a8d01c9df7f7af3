/*
 * Shows the race result panel. SetShow ranks the player and every AI car by CurNub and fills up to
 * six RankItem rows. RankItem.SetShow computes each row's payout and, through the static self,
 * writes the player's payout and rank back into this class. Payout is therefore only valid after
 * the rows are filled. The take and double buttons credit coins, call SetNext(true), return to
 * UiGameBegin, hide UiGame and may offer a random car. When SdkManager.isneedplaymv is false, the
 * double button is removed and the take button is centred.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiEnding : ItemBase
{
    private static UiEnding self;
    public static string UiName = "UI/UiEnding";
    private Button Bt_Double;
    private Button Bt_Get;
    private Text Lb_CoinNub;
    /// <summary>
    /// One row per child Rank0 to Rank5 under Root/Scale.
    /// </summary>
    private RankItem[] rankItems = new RankItem[6];
    /// <summary>
    /// Rank of the player's row, counting from 1, written by RankItem.SetShow.
    /// </summary>
    private int ownindex = 1;
    public List<string> CurName = new List<string>();
    public BigInt Payout;

    private Transform AniRoot;
    public UiEnding(Transform ts)
    {
        InitTrans(ts);
        AniRoot = ts.Find("Root");
        Bt_Double = ts.Find("Root/Scale/CoinRoot/Bt_Double").GetComponent<Button>();
        Bt_Get = ts.Find("Root/Scale/CoinRoot/Bt_Get").GetComponent<Button>();
        Lb_CoinNub = ts.Find("Root/Scale/CoinRoot/Money").GetComponent<Text>();
        Bt_Double.onClick.AddListener(ClickDouble);
        Bt_Get.onClick.AddListener(ClickGet);
        for (int i = 0; i < rankItems.Length; i++)
        {
            rankItems[i] = new RankItem(transform.Find("Root/Scale/Rank" + i));
        }
        if (SdkManager.Self.isneedplaymv == false)
        {
            Bt_Double.gameObject.SetActive(false);
            // Keeps the button's height and moves it to x = 0 to fill the space of the hidden
            // double button.
            Bt_Get.transform.localPosition = new Vector3(0, Bt_Get.transform.localPosition.y, 0);
        }
        base.Hide();
    }

    public static UiEnding Self
    {
        get
        {
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiEnding(go.transform);
            }
            return self;
        }
    }

    private void ClickDouble()
    {
        SdkManager.Self.PlayVideoAd(
            (bool state) =>
            {
                if(state)
                {
                    SdkManager.Self.DotCallAndroid(4, 1, 1, 9);
                    // Pays twice the player's row payout; nothing is credited unless the ad
                    // succeeded.
                    ConfigManager.UpdateCoin(Payout * 2, true);
                    UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, (Payout * 2).GetUnitText());
                    GameManager.Self.SetNext(true);
                    UiGameBegin.Self.SetShow();
                    UiGame.Self.Hide();
                    int nub = 0;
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
                    // Same car-offer rule as the take path: a copy of CarList without cars 23 to
                    // 26, more than one car left, "ramcarnub" below 2, then a roll of 0 to 2.
                    if (cars.Count > 1 && PlayerPrefs.GetInt("ramcarnub") < 2)
                    {
                        nub = Random.Range(0, 3);
                    }
                    if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444) || 
                        ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
                    {
                        nub = 0;
                    }
                    Debug.LogError("showramcar="+ nub);
                    if (nub != 0)
                    {
                        UiGameBegin.Self.SetRamCar(2);
                    }
                    Hide();
                }
                else
                {
                    SdkManager.Self.DotCallAndroid(4, 1, 2, 9);
                    UiTip.Self.SetShow("广告播放失败");
                }
               
            }
            );
        
    }

    public void SetShow()
    {
        // Returns if either end panel is already showing, so rows and Payout are filled only once
        // per opening.
        if(UiEndLose.Self.Father.activeSelf)
        {
            return;
        }
        if(Father.activeSelf)
        {
            return;
        }
        Show();
        List<PeoItem> racers = new List<PeoItem>();
        // The player's entry is added first, then one entry per AI car.
        racers.Add(new PeoItem(PeopleController.Self.Name, PeopleController.Self.CurNub));
        // The player's row pays for the coins picked up, as each AI car's row does.
        racers[0].coinnub = PeopleController.Self.CoinNub;
        for (int i = 0; i < AiManager.Self.AiCarList.Count; i++)
        {
            racers.Add(new PeoItem(AiManager.Self.AiCarList[i].AiName, AiManager.Self.AiCarList[i].CurNub));
            racers[racers.Count - 1].coinnub = AiManager.Self.AiCarList[i].CoinNub;
        }
        // Sorts by nub in descending order, so the highest CurNub ranks first; List.Sort is not
        // stable, so equal values may come out in any order.
        racers.Sort((PeoItem st1, PeoItem st2) => { return (st2.nub.CompareTo(st1.nub)); });
        for (int i = 0; i < rankItems.Length; i++)
        {
            // Every row is hidden first, so rows beyond the number of racers stay hidden.
            rankItems[i].Hide();
        }
        for (int i = 0; i < racers.Count; i++)
        {
            rankItems[i].SetShow(racers[i], i + 1);
        }
        // With six racers only five rows stay visible. If the player placed sixth, row five is
        // hidden so the player's row still shows; otherwise row six is hidden.
        if (racers.Count > 5)
        {
            if (racers[5].name == PeopleController.Self.Name)
            {
                rankItems[4].Hide();
            }
            else
            {
                rankItems[5].Hide();
            }
        }
        // Filled after the rows, because RankItem.SetShow writes Payout for the player's row.
        Lb_CoinNub.text = Payout.GetUnitText();
        // Stops GameManager's coroutines once the result is on screen.
        GameManager.Self.StopAllCoroutines();
    }

    IEnumerator WaitForShowBt()
    {
        yield return new WaitForSeconds(1);
        Bt_Get.gameObject.SetActive(true);
    }

    public override void Show()
    {
        base.Show();
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }

    public override void Hide()
    {
        // Clears the name list each time the panel closes.
        CurName = new List<string>();
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            base.Hide();
        });
    }

    private void ClickGet()
    {
        // The roll is 0 to 7, so an interstitial ad plays seven times in eight; coins are credited
        // either way.
        int nub = Random.Range(0, 8);
        if (nub != 2)
        {
            SdkManager.Self.DotCallAndroid(4, 1, 1, 10);
            SdkManager.Self.PlayInteractionAd();
        }
        ConfigManager.UpdateCoin(Payout, true);
        // The level moves on before the menu is shown, so the menu names the next level.
        GameManager.Self.SetNext(true);
        UiGameBegin.Self.SetShow();
        UiGame.Self.Hide();
        UiCoinAni.Self.ShowCoinAni(Bt_Get.transform.position, UiGameBegin.Self.coinroot.position, Payout.GetUnitText());
        int nub1 = 0;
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
        if (cars.Count > 1 && PlayerPrefs.GetInt("ramcarnub") < 2)
        {
            nub1 = Random.Range(0, 3);
        }
        if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444) || 
            ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
        {
            nub1 = 0;
        }
        if (nub1 != 0)
        {
            UiGameBegin.Self.SetRamCar(2);
        }
        Hide();
    }

    /// <summary>
    /// One leaderboard row that shows a racer's name, payout and markers, and highlights the
    /// player's own row.
    /// </summary>
    public class RankItem : ItemBase
    {
        private Text Lb_Name;
        private Text Lb_Coin;
        GameObject Icon_No;
        GameObject Obj_Own;
        GameObject Bg_Own;
        public RankItem(Transform ts)
        {
            InitTrans(ts);
            Lb_Name = ts.Find("Text").GetComponent<Text>();
            Lb_Coin = ts.Find("Money").GetComponent<Text>();
            Icon_No = ts.Find("Icon_No").gameObject; 
            Obj_Own = ts.Find("Own").gameObject;
            Bg_Own = ts.Find("Bg_Own").gameObject;
        }

        public void SetShow(PeoItem peoItem, int rank)
        {
            // The placement bonus is 50 for first, 30 for second and 10 for every other rank.
            int bonus = 10;
            if (rank == 1)
            {
                bonus = 50;
            }
            else if (rank == 2)
            {
                bonus = 30;
            }

            // The player is recognised by name, so any entry whose name equals the player's name
            // gets the highlight and the payout write-back.
            if (peoItem.name.Equals(PeopleController.Self.Name))
            {
                // Writes into the outer singleton's field, which UiEnding.SetShow has already
                // built by being called through Self.
                UiEnding.self.ownindex = rank;
                Obj_Own.SetActive(true);
                Bg_Own.SetActive(true);
                Lb_Name.color = new Color(0,0,0);
                Lb_Coin.color = new Color(0, 0, 0);
            }
            else
            {
                Obj_Own.SetActive(false);
                Bg_Own.SetActive(false);
                Lb_Name.color = new Color(1, 1, 1);
                Lb_Coin.color = new Color(1, 1, 1);
            }
            // Icon_No shows for racers whose nub is below MapManager's MainMapNub.
            if(peoItem.nub < MapManager.Self.MainMapNub)
            {
                Icon_No.SetActive(true);
            }
            else
            {
                Icon_No.SetActive(false);
            }

            Lb_Name.text = peoItem.name;
            // The bonus reward plus a tenth of the reward for coins collected. For example, first
            // place with 200 coins pays GetOfflineReward(50) + GetOfflineReward(200) / 10.
            BigInt payout = ConfigManager.GetOfflineReward(bonus) + ConfigManager.GetOfflineReward(peoItem.coinnub) / 10;
            Lb_Coin.text = payout.GetUnitText();
            if (peoItem.name.Equals(PeopleController.Self.Name))
            {
                // This is the value that UiEnding shows and that its take and double buttons
                // credit.
                UiEnding.self.Payout = payout;
            }
            Show();
        }
    }



    IEnumerator PlayMv()
    {
        yield return new WaitForSeconds(1);
        SdkManager.Self.PlayInteractionAd();
    }
}
