/*
 * Builds and runs a menu screen. The screen holds a scrolling list of production lines, one
 * PlantItem per entry in ConfigManager.CurCarQuantitativeConfig, and buttons that open other
 * screens, switch sound or grant a timed buffer after a video ad. The outer class is a lazily
 * created singleton: Self loads the prefab, and the constructor finds child widgets, clones the
 * template row and subscribes to four GameManager events. Those events push timer ticks, payouts
 * and coin changes into rows keyed by 1-based line id. Each PlantItem reads and writes
 * ConfigManager.CurPlayerConfig (Coin, buildConfig, bufConfig, CarList) to unlock, upgrade, pay
 * out and animate its line.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiGameBegin : ItemBase
{
    public static string UiName = "UI/UiGameBegin";

    /// <summary>
    /// Backing field for Self. It stays null until the first access creates the screen.
    /// </summary>
    private static UiGameBegin self;
    private Button Bt_Begin;
    private Button Bt_ChangeCar;
    public GameObject CloneObj;
    private Text Lb_Coin;
    private Text Lb_Car;
    private Text Lb_Speed;
    public Button Bt_Kongtou;
    private Button Bt_Sign;
    public Button Bt_Double;
    private Button Bt_Sponsor;
    private Text Lb_Case;
    /// <summary>
    /// Rows keyed from 1: the config entry at loop index i is stored under i+1. SetShow looks rows
    /// up by each config item's id, and UpdateBuildAndCoin walks keys 1..Count, so those ids must
    /// equal these keys or the indexer throws.
    /// </summary>
    public Dictionary<int, PlantItem> PlantItemList = new Dictionary<int, PlantItem>();
    /// <summary>
    /// -1 means no car is waiting to be announced. SetBt shows UiGetCar for any other value and
    /// then resets it to -1.
    /// </summary>
    public int needshowcar = -1;
    public Transform coinroot;
    private Button Bt_OpenSound;
    private Button Bt_CloseSound;
    private Text Lb_Name;
    /// <summary>
    /// Set to true by BeginClick and back to false by SetShow.
    /// </summary>
    public bool ClickBegin;
    /// <summary>
    /// 45 frames in three blocks of 15, one block per pic1 style. PlantItem.SetLine reaches them
    /// through Self as block start plus frame.
    /// </summary>
    Sprite[] LineSp = new Sprite[45];
    /// <summary>
    /// Badge images Red0..Red4. SetRed decides each one by its index.
    /// </summary>
    private Image[] redimg = new Image[5];
    private GameObject Bt_UnDouble;
    private GameObject Bt_UnKongTou;
    private Text Lb_DoubleTime;
    private Button Bt_TurnTable;

    public UiGameBegin(Transform ts)
    {
        InitTrans(ts);
        // Every badge starts hidden until SetRed runs.
        for (int i = 0; i < redimg.Length; i++)
        {
            redimg[i] = ts.Find("Red" + i).GetComponent<Image>();
            redimg[i].gameObject.SetActive(false);
        }
        Lb_DoubleTime = transform.Find("Bt_Double/TextTime").GetComponent<Text>();
        coinroot = transform.Find("Coin_Root/Image");
        Bt_Begin =  ts.Find("Bt_Begin").GetComponent<Button>();
        Bt_ChangeCar =  ts.Find("Bt_Change").GetComponent<Button>();
        Bt_Begin.onClick.AddListener(BeginClick);
        Bt_ChangeCar.onClick.AddListener(Bt_ClickChangeCar);

        // The template row. It becomes row 1 itself, and every later row is cloned from it.
        CloneObj =  transform.Find("ScrollView/Viewport/Content/Item").gameObject;
        Lb_Coin = transform.Find("Coin_Root/Text").GetComponent<Text>();

        Bt_Kongtou = transform.Find("Bt_Kongtou").GetComponent<Button>();
        Bt_Kongtou.onClick.AddListener(ClickKongtou);
        Lb_Car =  transform.Find("Bg_Carss/Lb_Car").GetComponent<Text>();
        Lb_Speed =  transform.Find("Bg_Carss/Lb_CarSpeed").GetComponent<Text>();
        Bt_Sign =  transform.Find("Bt_Qiandao").GetComponent<Button>();
        Bt_Sign.onClick.AddListener(SignClick);
        Bt_Double =  transform.Find("Bt_Double").GetComponent<Button>();
        Bt_Double.onClick.AddListener(ClickDouble);
        Bt_Sponsor =  transform.Find("Bt_Zanzhu").GetComponent<Button>();
        Bt_Sponsor.onClick.AddListener(ClickSponsor);
        Lb_Case =  transform.Find("Lb_Case").GetComponent<Text>();
        Lb_Name =  transform.Find("Lb_Name").GetComponent<Text>();

        Bt_OpenSound =  transform.Find("Bt_OpenSound").GetComponent<Button>();
        Bt_CloseSound =  transform.Find("Bt_CloseSound").GetComponent<Button>();
        Bt_OpenSound.onClick.AddListener(ClickOpenSound);
        Bt_CloseSound.onClick.AddListener(ClickCloseSound);

        Bt_UnKongTou = transform.Find("Bt_UnKong").gameObject;
        Bt_UnDouble = transform.Find("Bt_UnDouble").gameObject;

        Bt_TurnTable = transform.Find("Bt_TurnTable").GetComponent<Button>();
        Bt_TurnTable.onClick.AddListener(ClickTurnTable);

        // Fills LineSp in three blocks: slots 0–14 load s1_0..s1_14, slots 15–29 load s2_0..s2_14
        // and slots 30–44 load s3_0..s3_14. For example, slot 17 loads s2_2.
        for (int i = 0; i < 15; i++)
        {
            LineSp[i] = Resources.Load<Sprite>("CarMainTex/s1_" + i);
        }
        for (int i = 15; i < 30; i++)
        {
            LineSp[i] = Resources.Load<Sprite>("CarMainTex/s2_" + (i-15));
        }
        for (int i = 30; i < 45; i++)
        {
            LineSp[i] = Resources.Load<Sprite>("CarMainTex/s3_" + (i - 30));
        }

        // Builds one row per config entry. Index 0 wraps the template itself. Each later index
        // instantiates a copy and parents it under the template's parent, so it joins the same
        // scroll content. Each row's GameObject is then renamed to its key, so the third row is
        // named "3".
        for (int i = 0; i < ConfigManager.CurCarQuantitativeConfig.Count; i++)
        {
            GameObject g;
            if (i == 0)
            {
                PlantItem line = new PlantItem(CloneObj.transform);
                PlantItemList.Add(i + 1, line);
            }
            else
            {
                g = GameObject.Instantiate(CloneObj);
                g.transform.SetParent(CloneObj.transform.parent);

                PlantItem line = new PlantItem(g.transform);
                PlantItemList.Add(i + 1, line);
            }

            PlantItemList[i + 1].Father.name = (i + 1).ToString();
        }
        // The four handlers are attached here. Because Self builds the instance only once, each
        // handler is subscribed once.
        GameManager.Self.UpdateBuildEarn += GetEarn;
        GameManager.Self.UpdateBuffer += GetBuffer;
        GameManager.Self.UpdateGold += UpdateBuildAndCoin;
        GameManager.Self.UpdateDoubleBuf += UpdateTime;
    }

    /// <summary>
    /// The first access loads the prefab under GameManager.Self.UiRoot and runs the constructor.
    /// Every later access returns that same instance.
    /// </summary>
    public static UiGameBegin Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiGameBegin(obj.transform);
            }
            return self;
        }
    }

    void ClickTurnTable()
    {
        UiTurnTable.Self.SetShow(null);
    }

    /// <summary>
    /// Formats the remaining time as h:mm:ss and leaves out the hour part when it is zero. Example:
    /// NeedTime 3725 and UseTime 0 give time 3725, h=1, m=2, s=5, shown as "1:02:05". NeedTime 59
    /// gives h=0, the "00:" branch and s=59, shown as "00:59". BuildIndex is not used.
    /// </summary>
    private void UpdateTime(int BuildIndex, float UseTime, float NeedTime)
    {
        string result = string.Empty;
        // Each value is truncated before the subtraction: 100.7 and 30.9 give 100 - 30 = 70
        // seconds.
        int time = (int)NeedTime - (int)UseTime;

        int h = time / 3600;
        if (h > 0)
        {
            result += h + ":";
        }
        // A single-digit minute or second gets a leading "0", so 7 minutes shows as "07:".
        int m = (time % 3600) / 60;
        if (m > 0)
        {
            if (m.ToString().Length < 2)
            {
                result += "0";
            }
            result += m + ":";
        }
        else
        {
            result += "00:";
        }
        int s = time % 60;
        if (s.ToString().Length < 2)
        {
            result += "0";
        }

        result += s + "";
        Lb_DoubleTime.text = result;
    }

    /// <summary>
    /// Stores 1 under SoundSwtich. SetShow treats 0 as sound on and any other value as off. An
    /// absent key reads as 0, so sound starts on.
    /// </summary>
    private void ClickCloseSound()
    {
        Bt_OpenSound.gameObject.SetActive(true);
        Bt_CloseSound.gameObject.SetActive(false);
        SoundHelper.Self.SetPlayerAndOtherSound(false);
        SoundHelper.Self.SetBackSound(false);
        PlayerPrefs.SetInt("SoundSwtich", 1);
    }

    /// <summary>
    /// Refreshes the up and down earnings icons on every row after the buffers change.
    /// </summary>
    public void SetCarRamIcon()
    {
        foreach (var line in PlantItemList)
        {
            line.Value.SetCarUpIcon();
        }
    }

    /// <summary>
    /// Picks a random event for a random owned car. It does nothing once the stored ramcarnub value
    /// exceeds 2. Candidate cars exclude indexes 23–26 and the car bound to the 444 or 445 buffer
    /// entry. The chosen event is then passed to UiRandomCar together with type.
    /// </summary>
    public void SetRamCar(int type)
    {
        if (PlayerPrefs.GetInt("ramcarnub") > 2)
        {
            return;
        }
        List<int> ownedCars = new List<int>();

        int id1 = -1;
        int id2 = -1;
        // Because of the else-if, only one id is excluded. When key 444 exists, the car bound to
        // 445 stays eligible.
        if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444))
        {
            id1 = ConfigManager.CurPlayerConfig.bufConfig[444].BuildId;
        }
        else if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
        {
            id2 = ConfigManager.CurPlayerConfig.bufConfig[445].BuildId;
        }
        foreach (var car in ConfigManager.CurPlayerConfig.CarList)
        {
            if (car.Value.CarIndex != id1 && car.Value.CarIndex != id2 &&
            car.Value.CarIndex != 23 && car.Value.CarIndex != 24 && car.Value.CarIndex != 25 && car.Value.CarIndex != 26)
            {
                ownedCars.Add(car.Value.CarIndex);
            }
        }

        int randcarindex = -1;
        if (ownedCars.Count != 0)
        {
            // Random.Range with ints excludes the upper bound, so index runs from 0 to Count-1.
            int index = UnityEngine.Random.Range(0, ownedCars.Count);
            randcarindex = ownedCars[index];
        }

        List<ramcaritem> events = new List<ramcaritem>();
        if (randcarindex != -1)
        {
            foreach (var item in ConfigManager.RamcarConfig)
            {
                if (item.Value.carid == randcarindex)
                {
                    events.Add(item.Value);
                }
            }
            // events must be non-empty, or indexing it fails. It needs at least one RamcarConfig
            // entry for the chosen car.
            int randcontent= UnityEngine.Random.Range(0, events.Count);
            Debug.Log(randcontent);
            UiRandomCar.Self.SetShow(events[randcontent],type);
        }
        else
        {
            Debug.Log("没有特殊事件触发");

        }
    }

    /// <summary>
    /// Shows the mute button, turns both sound channels on and stores 0, the "on" value that
    /// SetShow restores.
    /// </summary>
    private void ClickOpenSound()
    {
        Bt_OpenSound.gameObject.SetActive(false);
        Bt_CloseSound.gameObject.SetActive(true);

        SoundHelper.Self.SetPlayerAndOtherSound(true);
        SoundHelper.Self.SetBackSound(true);
        PlayerPrefs.SetInt("SoundSwtich", 0);
    }

    private void ClickSponsor()
    {
        SoundHelper.Self.PlaySound("countdown", 2, 1f);
        UiSponsor.Self.SetShow();
    }

    /// <summary>
    /// The very first press only records DoubleClick and opens UiDouble. Every later press plays a
    /// video ad.
    /// </summary>
    private void ClickDouble()
    {
        SoundHelper.Self.PlaySound("countdown", 2, 1f);

        if (PlayerPrefs.HasKey("DoubleClick"))
        {
            SdkManager.Self.PlayVideoAd((state) =>
            {
                if (state)
                {
                    SdkManager.Self.DotCallAndroid(3, 1, 1, 5);
                    SdkManager.Self.DotCallAndroid(4, 1, 1, 7);

                    // Adds an hour to the time still left and caps the total at 12 hours. Example:
                    // NeedTime 5000 with UseTime 2000 leaves 3000; UseTime becomes 0 and NeedTime
                    // becomes 6600. A remaining 42000 would reach 45600 and be capped at 43200.
                    if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
                    {
                        BufItem tt = ConfigManager.CurPlayerConfig.bufConfig[555];

                        tt.NeedTime = tt.NeedTime - tt.UseTime;
                        tt.UseTime = 0;
                        tt.NeedTime = tt.NeedTime + 60 * 60;
                        if (tt.NeedTime >= 60 * 60 * 12)
                        {
                            tt.NeedTime = 60 * 60 * 12;
                        }
                        // Writing tt back keeps the change whether BufItem is a class or a struct.
                        ConfigManager.CurPlayerConfig.bufConfig[555] = tt;
                    }
                    else
                    {
                        // First ad grant: a fresh key-555 entry with one hour (3600 seconds) of
                        // doubled income. CurEarn doubles payouts while this key exists.
                        ConfigManager.CurPlayerConfig.bufConfig.Add(555, new BufItem(555, 999, 3600, 0, 3, 2));
                    }
                }
                else
                {
                    SdkManager.Self.DotCallAndroid(4, 1, 2, 7);
                    UiTip.Self.SetShow("广告播放失败");
                }
            });
            
            // Runs once PlayVideoAd returns, outside the callback, so the badge reflects bufConfig
            // as it is at that moment.
            SetRed();
        }
        else
        {
            PlayerPrefs.SetInt("DoubleClick", 1);
            UiDouble.Self.SetShow();
        }
    }
    


    private void SignClick()
    {
        SoundHelper.Self.PlaySound("countdown", 2, 1f);
        UiGetPrize.Self.SetShow(null);
    }


    /// <summary>
    /// Reports an event through DotCallAndroid before opening UiKongtou.
    /// </summary>
    private void ClickKongtou()
    {
        SoundHelper.Self.PlaySound("countdown", 2, 1f);
        SdkManager.Self.DotCallAndroid(3, 1, 1, 6);
        UiKongtou.Self.SetShow();
    }


    /// <summary>
    /// Handler for GameManager.UpdateGold. It refreshes the coin label and lets every row re-check
    /// which buttons the new balance affords.
    /// </summary>
    void UpdateBuildAndCoin()
    {
        Lb_Coin.text = ConfigManager.CurPlayerConfig.Coin.GetUnitText();
        for (int i = 0; i < PlantItemList.Count; i++)
        {
            PlantItemList[i + 1].UpdateItemBt();
        }
    }

    void GetBuffer(int BuildIndex, float UseTime, float NeedTime)
    {
        PlantItemList[BuildIndex].SetSliderCar(UseTime, NeedTime);
        if (BuildIndex == 1)
        {
            foreach (var line in PlantItemList)
            {
                line.Value.SetLine();

            }
        }
    }

    /// <summary>
    /// Handler for a finished cycle: the row named by BuildIndex credits its earnings.
    /// </summary>
    void GetEarn(int BuildIndex)
    {
        PlantItemList[BuildIndex].GetEarn();
    }


    /// <summary>
    /// Opens UiChangeCar and hides this menu.
    /// </summary>
    public void Bt_ClickChangeCar()
    {
        UiChangeCar.Self.SetShow();
        Hide();
    }

    /// <summary>
    /// Stops all coroutines on SoundHelper first, so none of its earlier ones keep running. It then
    /// shows UiLoading, starts LoadMap on the same host and hides this menu.
    /// </summary>
    public void BeginClick()
    {
        ClickBegin = true;
        SoundHelper.Self.StopAllCoroutines();
        UiLoading.Self.SetShow(null);
        SoundHelper.Self.StartCoroutine(LoadMap());
        Hide();
    }

    /// <summary>
    /// Reports the level start, then hands loading to MapManager.AsyncLoadCase for the current
    /// CaseIndex, with CaseLoaded as its callback. It yields once.
    /// </summary>
    IEnumerator LoadMap()
    {
        SdkManager.Self.DotCallAndroid(1, ConfigManager.CurPlayerConfig.CaseIndex, 1, 1);
        SoundHelper.Self.StartCoroutine(MapManager.Self.AsyncLoadCase(ConfigManager.CurPlayerConfig.CaseIndex, CaseLoaded));
        yield return 1;
    }
    public void CaseLoaded(string name, float seconds)
    {

    }

    /// <summary>
    /// Refreshes the whole screen before showing it. Every row's car animation is reset first. Then
    /// each config entry is shown in upgrade mode from its saved buildConfig item when that key
    /// exists, or in locked mode from the config item otherwise. After that the saved sound switch
    /// is applied, the labels are filled, and Show applies scale and the ad-related layout last.
    /// </summary>
    public void SetShow()
    {
        ClickBegin = false;
        SetRed();
        SetBt();
        Lb_DoubleTime.text = "00:00:00";
        if (needshowcar != -1)
        {
            UiGetCar.Self.SetShow(needshowcar);
            needshowcar = -1;
        }
        GameManager.Self.Bg.SetActive(false);
        SoundHelper.Self.PlaySound("inmenu", 1, 1f);
        foreach (var line in PlantItemList)
        {
            line.Value.SetInit();
        }
        foreach (KeyValuePair<int, CarQuantitativeItem> p in ConfigManager.CurCarQuantitativeConfig)
        {
            CarQuantitativeItem line = p.Value;
            if (ConfigManager.CurPlayerConfig.buildConfig.ContainsKey(p.Key))
            {
                PlantItemList[line.id].SetShow(ConfigManager.CurPlayerConfig.buildConfig[p.Key],false);
            }
            else
            {
                PlantItemList[line.id].SetShow(line, true);
            }
        }
        // Reapplies the stored sound switch to both the buttons and SoundHelper, with the same
        // meaning as ClickOpenSound and ClickCloseSound.
        int sound = PlayerPrefs.GetInt("SoundSwtich");
        if (sound == 0)
        {
            Bt_CloseSound.gameObject.SetActive(true);
            Bt_OpenSound.gameObject.SetActive(false);
            SoundHelper.Self.SetBackSound(true);
            SoundHelper.Self.SetPlayerAndOtherSound(true);
        }
        else
        {
            Bt_CloseSound.gameObject.SetActive(false);
            Bt_OpenSound.gameObject.SetActive(true);
            SoundHelper.Self.SetBackSound(false);
            SoundHelper.Self.SetPlayerAndOtherSound(false);
        }
        Lb_Name.text = "姓名:" + ConfigManager.CurPlayerConfig.Name;
        Lb_Coin.text = ConfigManager.CurPlayerConfig.Coin.GetUnitText();
        SetCar();
        Show();
    }

    /// <summary>
    /// Fills the car name, speed and level labels, but only when a car is selected (CarIndex is not
    /// -1). A speed of exactly 1 shows a fixed label instead of the number.
    /// </summary>
    public void SetCar()
    {
        if (ConfigManager.CurPlayerConfig.CarIndex != -1)
        {
            Lb_Car.text = ConfigManager.ClientCarConfig[ConfigManager.CurPlayerConfig.CarIndex].name;
            if (ConfigManager.ClientCarConfig[ConfigManager.CurPlayerConfig.CarIndex].speed == 1)
            {
                Lb_Speed.text = "极高";
            }
            else
            {
                Lb_Speed.text = ConfigManager.ClientCarConfig[ConfigManager.CurPlayerConfig.CarIndex].speed.ToString();
            }

            Lb_Case.text = "当前关卡" + ConfigManager.CurPlayerConfig.CaseIndex;
        }
    }

    /// <summary>
    /// For each feature, shows the working button when its PlayerPrefs key exists and the disabled
    /// one when it doesn't. The stored value itself is never read.
    /// </summary>
    public void SetBt()
    {
        if (needshowcar != -1)
        {
            UiGetCar.Self.SetShow(needshowcar);
            needshowcar = -1;
        }
        if (PlayerPrefs.HasKey("KongtouSw"))
        {
            Bt_Kongtou.gameObject.SetActive(true);
            Bt_UnKongTou.gameObject.SetActive(false);
            
        }
        else
        {
            Bt_Kongtou.gameObject.SetActive(false);
            Bt_UnKongTou.gameObject.SetActive(true);
        }
        if (PlayerPrefs.HasKey("DoubleSw"))
        {
            Bt_Double.gameObject.SetActive(true);
            Bt_UnDouble.gameObject.SetActive(false);
        }
        else
        {
            Bt_Double.gameObject.SetActive(false);
            Bt_UnDouble.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets badges 0–4 from buffers and PlayerPrefs. Badge 4 shows when PlayCount is 0, which
    /// includes a missing key. The final block hides all five when isneedplaymv is false and
    /// overrides every earlier decision.
    /// </summary>
    public void SetRed()
    {
        //空投
        if (!ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(999)&&PlayerPrefs.HasKey("KongtouSw"))
        {
            redimg[0].gameObject.SetActive(true);
        }
        else
        {
            redimg[0].gameObject.SetActive(false);
        }
        //双倍
        if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
        {
            redimg[1].gameObject.SetActive(false);
        }
        else if (PlayerPrefs.HasKey("DoubleSw"))
        {
            redimg[1].gameObject.SetActive(true);
        }
        else
        {
            redimg[1].gameObject.SetActive(false);
        }
        //签到
        int SignDay = PlayerPrefs.GetInt("SignDay");
        int HasSignDay = PlayerPrefs.GetInt("HasSignDay");
        if (HasSignDay < SignDay)
        {
            redimg[3].gameObject.SetActive(true);
        }
        else
        {
            redimg[3].gameObject.SetActive(false);
        }
        //赞助
        bool isred = false;
        // Badge 2 shows when any sponsor not yet recorded under "Sponsor"+id costs no more than
        // the current coins. The loop stops at the first such sponsor.
        foreach (KeyValuePair<int, SponsorItem> p in ConfigManager.ClientSponsorConfig)
        {
            if (!PlayerPrefs.HasKey("Sponsor" + p.Value.id))
            {
                BigInt cost = new BigInt(p.Value.cost);
                BigInt coin = ConfigManager.CurPlayerConfig.Coin;
                if (coin >= cost)
                {
                    isred = true;
                    redimg[2].gameObject.SetActive(true);
                    break;
                }
            }
        }
        if (!isred)
        {
            redimg[2].gameObject.SetActive(false);
        }
        //幸运转盘
        int count=PlayerPrefs.GetInt("PlayCount");
        if (count == 0)
        {
            redimg[4].gameObject.SetActive(true);
        }
        else
        {
            redimg[4].gameObject.SetActive(false);
        }

        if (!SdkManager.Self.isneedplaymv)
        {
            redimg[0].gameObject.SetActive(false);
            redimg[1].gameObject.SetActive(false);
            redimg[2].gameObject.SetActive(false);
            redimg[3].gameObject.SetActive(false);
            redimg[4].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// After base.Show, scales the screen by GameManager's coefficients. Without video ads it hides
    /// the ad-related buttons and moves Sponsor to x=-170 and Sign to x=170. Sign takes Sponsor's
    /// y, so the two sit on one row.
    /// </summary>
    public override void Show()
    {
        base.Show();
        transform.localScale = new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
        if (!SdkManager.Self.isneedplaymv)
        {
            Bt_Double.gameObject.SetActive(false);
            Bt_UnDouble.gameObject.SetActive(false);
            Bt_UnKongTou.gameObject.SetActive(false);
            Bt_Kongtou.gameObject.SetActive(false);
            Bt_TurnTable.gameObject.SetActive(false);
            Bt_Sponsor.transform.localPosition = new Vector3(-170, Bt_Sponsor.transform.localPosition.y,0);
            Bt_Sign.transform.localPosition = new Vector3(170, Bt_Sponsor.transform.localPosition.y,0);
        }
    }

    /// <summary>
    /// One production line in the list. It has two modes: locked, with Root0's unlock buttons, and
    /// unlocked, with Root1's upgrade, slider and earnings. CurLock and CurCarQuantitativeItem,
    /// both set by SetShow, decide which mode every other method uses.
    /// </summary>
    public class PlantItem : ItemBase
    {
        private Transform RootUnLock;
        private Button Bt_Getlock;
        private Button Bt_Unlock;
        private Text Lb_GetLockPrice;
        private Text Lb_UnlockPrice;
        private Image CarImage;
        private Text Lb_CaseType;
        private Transform RootUpgrade;
        private Button Bt_UpGrade;
        private Button Bt_UnUpgrade;
        private Image ImgPlant1;
        private Image ImgPlant2;
        private Image ImgPlant3;
        private Image CarBodyImg;
        private Image SuliaoImg;
        private Text LbUpGradePrice;
        private Text LbUnUpGradePrice;
        private Text LbEarn;
        private Image Sp_Slider;

        private Image EarnImg;
        private Text EarnText;
        private Vector3 defaultimgpos;
        private Vector3 defaulttextpos;
        private Image Sp_SliderFast;
        private Text TextLv;
        /// <summary>
        /// Slots 0–4 hold the Line1 animation frames used by SetLine. Slots 5–8 hold the
        /// fast-slider frames used by SetSliderCar.
        /// </summary>
        Sprite[] spritesLine = new Sprite[9];
        private CarQuantitativeItem CurCarQuantitativeItem;
        private Image Bg_Plant;
        private bool CurLock;
        private Text Lb_Name;
        private Image Line0;
        private Image Line1;
        private Button ImgEarnUp;
        private Button ImgEarnDown;

        public PlantItem(Transform ts)
        {
            InitTrans(ts);
            TextLv = ts.Find("Lv").GetComponent<Text>();
            spritesLine[0] = Resources.Load<Sprite>("CarMainTex/bcsd0");
            spritesLine[1] = Resources.Load<Sprite>("CarMainTex/bcsd1");
            spritesLine[2] = Resources.Load<Sprite>("CarMainTex/bcsd2");
            spritesLine[3] = Resources.Load<Sprite>("CarMainTex/bcsd3");
            spritesLine[4] = Resources.Load<Sprite>("CarMainTex/bcsd4");

            spritesLine[5] = Resources.Load<Sprite>("CoinAni/line_0");
            spritesLine[6] = Resources.Load<Sprite>("CoinAni/line_1");
            spritesLine[7] = Resources.Load<Sprite>("CoinAni/line_2");
            spritesLine[8] = Resources.Load<Sprite>("CoinAni/line_3");
            ImgEarnUp = ts.Find("Root1/EarnUp").GetComponent<Button>();
            ImgEarnDown = ts.Find("Root1/EarnDown").GetComponent<Button>();
            ImgEarnUp.onClick.AddListener(ClickEarnUp);
            ImgEarnDown.onClick.AddListener(ClickEarnDown);
            Sp_SliderFast = ts.Find("Root1/SliderFast").GetComponent<Image>();
            Sp_SliderFast.gameObject.SetActive(false);
            Lb_CaseType = ts.Find("Root0/Lb_Case").GetComponent<Text>();

            EarnImg = ts.Find("Root1/EarnCoin").GetComponent<Image>();
            EarnText = ts.Find("Root1/EarnText").GetComponent<Text>();
            // The earnings popup starts hidden. Its starting positions are captured so that every
            // SetCoinAni run restarts from them.
            EarnImg.gameObject.SetActive(false);
            EarnText.gameObject.SetActive(false);
            defaultimgpos = EarnImg.transform.localPosition;
            defaulttextpos = EarnText.transform.localPosition;
            
            Line0 = ts.Find("Line0").GetComponent<Image>();
            Line1 = ts.Find("Line1").GetComponent<Image>();
            RootUnLock = ts.Find("Root0");
            Bt_Getlock = ts.Find("Root0/Bt_GetLock").GetComponent<Button>();
            Bt_Unlock = ts.Find("Root0/Bt_UnLock").GetComponent<Button>();
            CarImage = ts.Find("Root0/IconCar").GetComponent<Image>();
            Lb_GetLockPrice = ts.Find("Root0/Bt_GetLock/Lb_Money").GetComponent<Text>();
            Lb_UnlockPrice = ts.Find("Root0/Bt_UnLock/Lb_Money").GetComponent<Text>();
            Bt_Getlock.onClick.AddListener(GetLockClick);

            RootUpgrade = ts.Find("Root1");
            Bt_UpGrade = ts.Find("Root1/Bt_UpGrade").GetComponent<Button>();
            Bt_UnUpgrade = ts.Find("Root1/Bt_UnUpGrade").GetComponent<Button>();
            ImgPlant1 = ts.Find("Root1/Icon0").GetComponent<Image>();
            ImgPlant2 = ts.Find("Root1/Icon1").GetComponent<Image>();
            ImgPlant3 = ts.Find("Root1/Icon2").GetComponent<Image>();
            CarBodyImg = ts.Find("Root1/Icon_Car").GetComponent<Image>();
            LbUpGradePrice = ts.Find("Root1/Bt_UpGrade/Lb_Money").GetComponent<Text>();
            LbUnUpGradePrice = ts.Find("Root1/Bt_UnUpGrade/Lb_Money").GetComponent<Text>();
            LbEarn = ts.Find("Root1/Lb_Money").GetComponent<Text>();
            Sp_Slider = ts.Find("Root1/SliderInfo").GetComponent<Image>();
            Bt_UpGrade.onClick.AddListener(ClickUpGrade);
            Lb_Name = ts.Find("NameBg/Name").GetComponent<Text>();
            Bg_Plant = ts.GetComponent<Image>();
        }

        /// <summary>
        /// Finds the RamcarConfig entry with type 2 whose carid equals this line's id and opens it
        /// in UiRandomCar with type 3. Later matches overwrite earlier ones, so the last match
        /// wins. ClickEarnUp does the same with type 1.
        /// </summary>
        private void ClickEarnDown()
        {
            ramcaritem useitem = null;
            foreach (var item in ConfigManager.RamcarConfig)
            {
                if (item.Value.carid == CurCarQuantitativeItem.id && item.Value.type == 2)
                {
                    useitem = item.Value;
                }
            }
            UiRandomCar.Self.SetShow(useitem,3);
        }

        private void ClickEarnUp()
        {
            ramcaritem useitem = null;
            foreach (var item in ConfigManager.RamcarConfig)
            {
                if (item.Value.carid == CurCarQuantitativeItem.id && item.Value.type == 1)
                {
                    useitem = item.Value;
                }
            }
            UiRandomCar.Self.SetShow(useitem,3);
        }

        /// <summary>
        /// Charges the discounted price, raises lv and stores the next price in buildConfig.
        /// Example: price 1000 with a sponsor value of 80 charges 800. With price_up 115, the
        /// stored price becomes 1150. UpdateCoin gets false here, as for the unlock cost, while
        /// GetEarn passes true.
        /// </summary>
        private void ClickUpGrade()
        {
            SoundHelper.Self.PlaySound("countdown", 2, 1f);
            SoundHelper.Self.PlaySound("levelup", 2, 1f);
            BigInt price = new BigInt(CurCarQuantitativeItem.price);
            // Charges the sponsor-discounted price that SetUpGrade displays; the next price grows
            // from the base price.
            int cutprice = 100;
            if (PlayerPrefs.HasKey("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2))
            {
                cutprice = PlayerPrefs.GetInt("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2);
            }
            ConfigManager.UpdateCoin(price * cutprice / 100, false);
            ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id].lv++;
            price = price*CurCarQuantitativeItem.price_up/100;
            ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id].price=price.SetToString();
            Debug.Log(CurCarQuantitativeItem.id);
            SdkManager.Self.DotCallAndroid(2, CurCarQuantitativeItem.id,CurCarQuantitativeItem.lv,3);
            if (CurCarQuantitativeItem.id == 1)
            {
                // Example: earn 200 with earn_up 110 stores 220. Note that earn comes from the
                // current item and earn_up from the buildConfig entry.
                BigInt earn = new BigInt(CurCarQuantitativeItem.earn);
                BigInt earnup = new BigInt(ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id].earn_up);
                // Only line 1 compounds earn on upgrade: earn times earn_up percent. The other
                // lines scale through lv in CurEarn.
                ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id].earn = (earn * earnup / 100).SetToString();
                Debug.Log(earn.SetToString());
                Debug.Log(earnup.SetToString());
                Debug.Log(ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id].earn);
            }
            Debug.Log(CurCarQuantitativeItem.price);
            // Re-reads the item from buildConfig, so the Lv label and SetUpGrade use the stored
            // price and level.
            CurCarQuantitativeItem = ConfigManager.CurPlayerConfig.buildConfig[CurCarQuantitativeItem.id];
            TextLv.text = "Lv" + CurCarQuantitativeItem.lv;
            SetUpGrade();
        }

        private void GetLockClick()
        {
            SoundHelper.Self.PlaySound("countdown", 2, 1f);

            ConfigManager.UpdateCoin(new BigInt(CurCarQuantitativeItem.unlock), false);
            CurCarQuantitativeItem.lv = 0;
            ConfigManager.CurPlayerConfig.buildConfig.Add(CurCarQuantitativeItem.id, CurCarQuantitativeItem);

            BufItem timer = new BufItem();
            // A line's timer id is the line's id, as UiGuide.LockClick gives line 1 timer 1, so it
            // never meets the id of another line or of a boost.
            timer.BufId = CurCarQuantitativeItem.id;
            timer.BuildId = CurCarQuantitativeItem.id;
            timer.NeedTime = CurCarQuantitativeItem.cd;
            timer.UseTime = 0;
            timer.Multiple = 1;
            timer.Type = 1;
            ConfigManager.CurPlayerConfig.bufConfig.Add(timer.BufId, timer);
            SdkManager.Self.DotCallAndroid(2, CurCarQuantitativeItem.id, 1,3);
            if (SdkManager.Self.isneedplaymv)
            {
                if (CurCarQuantitativeItem.id == 6)
            {
                UiShowBt.Self.SetShow(1);
            }
            else if (CurCarQuantitativeItem.id == 3)
            {
                UiShowBt.Self.SetShow(2);
            }
             }


            SetShow(CurCarQuantitativeItem, false);
        }

        /// <summary>
        /// Runs only on unlocked rows. Line1 cycles spritesLine frames 0–4, and because index is
        /// raised before use, the first call shows frame 1. Line0 cycles 15 frames in the LineSp
        /// block that pic1 selects: s1 starts at 0, s2 at 15 and anything else at 30. Example: with
        /// pic1 "s2" and line0index 14, it shows LineSp[29] and then wraps to 0.
        /// </summary>
        public void SetLine()
        {
            if (!CurLock)
            {
                index++;
                index = index % 5;
                Line1.sprite = spritesLine[index];
                int indexline0 = 0;
                if (CurCarQuantitativeItem.pic1 == "s1")
                {
                    indexline0 = 0;
                }
                else if (CurCarQuantitativeItem.pic1 == "s2")
                {
                    indexline0 = 15;
                }
                else
                {
                    indexline0 = 30;
                }
                Line0.sprite = UiGameBegin.Self.LineSp[indexline0+line0index];
                line0index = line0index + 1;
                if (line0index >= 15)
                {
                    line0index = 0;
                }
            }
        }

        private int index = 0;
        private int line0index = 0;

        /// <summary>
        /// Guard that keeps a second popup from starting while one is still running. The sequence's
        /// OnComplete clears it.
        /// </summary>
        private bool playcoinani = false;
        /// <summary>
        /// The popup shows CurEarn, without the 444, 445 or 9999 adjustments that GetEarn applies.
        /// From 0 to 0.5s both parts scale up from zero. From 0.5 to 1.0s they rise 50 units and
        /// fade to alpha 0. AppendInterval stretches the sequence to 1.1s, and only then is the
        /// guard released.
        /// </summary>
        public void SetCoinAni()
        {
            if (playcoinani)
            {
                return;
            }
            playcoinani = true;
            EarnText.text = CurEarn().GetUnitText();
            EarnImg.color = new Color(EarnImg.color.r,EarnImg.color.g,EarnImg.color.b,1);
            EarnText.color = new Color(EarnText.color.r, EarnText.color.g, EarnText.color.b, 1);
            EarnImg.transform.localScale = Vector3.zero;
            EarnText.transform.localScale = Vector3.zero;
            EarnImg.transform.localPosition = defaultimgpos;
            EarnText.transform.localPosition = defaulttextpos;
            EarnImg.gameObject.SetActive(true);
            EarnText.gameObject.SetActive(true);
            Sequence tweener = DOTween.Sequence();
            tweener.Insert(0, EarnImg.transform.DOScale(1, 0.5f));
            tweener.Insert(0, EarnText.transform.DOScale(1, 0.5f));
            tweener.AppendInterval(0.6f);
            tweener.Insert(0.5f, EarnImg.transform.DOLocalMoveY(defaultimgpos.y+50, 0.5f));
            tweener.Insert(0.5f, EarnText.transform.DOLocalMoveY(defaulttextpos.y+50, 0.5f));

            tweener.Insert(0.5f, DOTween.ToAlpha(() => EarnImg.color, x => EarnImg.color = x, 0, 0.5f));
            tweener.Insert(0.5f, DOTween.ToAlpha(() => EarnText.color, x => EarnText.color = x, 0, 0.5f));
            tweener.OnComplete(() =>
            {
                playcoinani = false;
            });
        }

        /// <summary>
        /// Fill is UseTime/NeedTime, so 1.5 of 3 fills 0.5. A NeedTime of exactly 0.3f shows the
        /// fast overlay, stepping fastindex through 0..3 over spritesLine 5..8. Once the fill
        /// reaches 1, the car animation plays and unlockcar is added to CarList and announced, but
        /// only when it isn't owned yet.
        /// </summary>
        public void SetSliderCar(float UseTime, float NeedTime)
        {
            float t = UseTime / NeedTime;
            Sp_Slider.fillAmount = t;
            if (NeedTime == 0.3f)
            {
                Sp_SliderFast.gameObject.SetActive(true);
                Sp_SliderFast.sprite = spritesLine[5+fastindex];
                fastindex++;
                if (fastindex == 4)
                {
                    fastindex = 0;
                }
            }
            else
            {
                Sp_SliderFast.gameObject.SetActive(false);
            }
            
            if (t >= 1)
            {
                SetCar();
                if (!ConfigManager.CurPlayerConfig.CarList.ContainsKey(CurCarQuantitativeItem.unlockcar))
                {
                    ConfigManager.CurPlayerConfig.CarList.Add(CurCarQuantitativeItem.unlockcar, new UseCar(CurCarQuantitativeItem.unlockcar));
                    UiGetCar.Self.SetShow(CurCarQuantitativeItem.unlockcar);

                }
            }
        }

        private int fastindex = 0;

        /// <summary>
        /// True while SetCar's drive animation runs. tween2's OnComplete clears it, and InitCar
        /// clears it when it kills the tweens.
        /// </summary>
        private bool playcar = false;

        private Tween tween1;
        private Tween tween2;

        /// <summary>
        /// Puts the car back at x=40 and then plays two tweens at once. The scale reaches one at
        /// 1.2s and starts the coin popup. The move reaches x=600 at 2s and releases the guard. So
        /// the popup starts while the car is still moving.
        /// </summary>
        public void SetCar()
        {
            if (!playcar)
            {
                playcar = true;
                CarBodyImg.transform.localPosition = new Vector3(40,
                    CarBodyImg.transform.localPosition.y, CarBodyImg.transform.localPosition.z);
                tween1 = CarBodyImg.transform.DOScale(Vector3.one, 1.2f).OnComplete(() => { SetCoinAni(); });
                tween1.Play();
                tween2 = CarBodyImg.transform.DOLocalMoveX(600,2).OnComplete(() => { playcar = false; });
                tween2.Play();
            }
        }

        /// <summary>
        /// Only the 444 or 445 entry whose BuildId equals this line's id lights an icon. The 445
        /// entry is checked only when key 444 is absent.
        /// </summary>
        public void SetCarUpIcon()
        {
            // Both icons go first, so an event that has ended leaves none behind.
            ImgEarnUp.gameObject.SetActive(false);
            ImgEarnDown.gameObject.SetActive(false);
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444))
            {
                if (ConfigManager.CurPlayerConfig.bufConfig[444].BuildId == CurCarQuantitativeItem.id)
                {
                    ImgEarnUp.gameObject.SetActive(true);
                }
                else
                {
                    ImgEarnUp.gameObject.SetActive(false);
                }
            }
            else if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
            {
                if (ConfigManager.CurPlayerConfig.bufConfig[445].BuildId == CurCarQuantitativeItem.id)
                {
                    ImgEarnDown.gameObject.SetActive(true);
                }
                else
                {
                    ImgEarnDown.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Kill(false) stops both tweens without completing them, so their OnComplete callbacks
        /// (the coin popup and the guard reset) never run. That is why playcar is cleared here and
        /// the car is put back at scale one and x=40.
        /// </summary>
        public void InitCar()
        {
            tween1.Kill(false);
            tween2.Kill(false);
            playcar = false;
            CarBodyImg.transform.localScale = Vector3.one;
            CarBodyImg.transform.localPosition = new Vector3(40, CarBodyImg.transform.localPosition.y, CarBodyImg.transform.localPosition.z);
        }



        /// <summary>
        /// Re-checks affordability against the current coins without rebuilding the row. A locked
        /// row repeats SetLock's test. An unlocked row repeats SetUpGrade's sponsor-discounted
        /// price, so the button shown matches the amount ClickUpGrade would charge.
        /// </summary>
        public void UpdateItemBt()
        {
            if (CurLock)
            {
                Lb_UnlockPrice.text = new BigInt(CurCarQuantitativeItem.unlock).GetUnitText();
                Lb_GetLockPrice.text = new BigInt(CurCarQuantitativeItem.unlock).GetUnitText();
                BigInt Coin = ConfigManager.CurPlayerConfig.Coin;
                BigInt CurPrice = new BigInt(CurCarQuantitativeItem.unlock);
                // The same check as SetLock: enough coins and a reached level.
                if (Coin >= CurPrice && ConfigManager.CurPlayerConfig.CaseIndex >= CurCarQuantitativeItem.unlocklv)
                {
                    Bt_Getlock.gameObject.SetActive(true);
                    Bt_Unlock.gameObject.SetActive(false);
                }
                else
                {
                    Bt_Getlock.gameObject.SetActive(false);
                    Bt_Unlock.gameObject.SetActive(true);
                }
            }
            else
            {
                BigInt Coin = ConfigManager.CurPlayerConfig.Coin;
                int price = 100;
                if (PlayerPrefs.HasKey("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2))
                {
                    price = PlayerPrefs.GetInt("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2);
                }
                BigInt CurPrice = new BigInt(CurCarQuantitativeItem.price) * price / 100;
                if (Coin >= CurPrice)
                {
                    Bt_UpGrade.gameObject.SetActive(true);
                    Bt_UnUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    Bt_UpGrade.gameObject.SetActive(false);
                    Bt_UnUpgrade.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Credits one cycle's earnings. CurEarn is scaled by 150% when the 444 entry targets this
        /// line and by 60% when the 445 entry does; the tests are independent, so both can apply.
        /// It is then doubled when key 9999 exists. Example: 1000 with 444 on this line and 9999
        /// present gives 1500, then 3000.
        /// </summary>
        public void GetEarn()
        {
            BigInt earn = CurEarn();
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444) &&
                ConfigManager.CurPlayerConfig.bufConfig[444].BuildId == CurCarQuantitativeItem.id)
            {
                earn = earn * 150 / 100;
            }
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445) &&
                ConfigManager.CurPlayerConfig.bufConfig[445].BuildId == CurCarQuantitativeItem.id)
            {
                earn = earn * 60 / 100;
            }
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(9999))
            {
                earn *= 2;
            }
            ConfigManager.UpdateCoin(earn, true);
        }

        public BigInt CurEarn()
        {
            int sonlevel = 1;
            if (PlayerPrefs.HasKey("Sponsor_" + CurCarQuantitativeItem.id + "_" + 1))
            {

                sonlevel = PlayerPrefs.GetInt("Sponsor_" + CurCarQuantitativeItem.id + "_" + 1);
            }

            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
            {
                sonlevel *= 2;
            }

            BigInt result = null;

            BigInt earn = new BigInt(CurCarQuantitativeItem.earn);
            if (CurCarQuantitativeItem.id == 1)
            {
                result = earn * CurCarQuantitativeItem.multiple * sonlevel;
            }
            else
            {
                result = (earn + earn * CurCarQuantitativeItem.lv) * CurCarQuantitativeItem.multiple * sonlevel;
            }
            
            return result;
        }

        /// <summary>
        /// Resets only the car animation. SetShow fills the row's contents afterwards.
        /// </summary>
        public void SetInit()
        {
            InitCar();
        }

        /// <summary>
        /// Records the mode and item before calling SetLock or SetUpGrade, because both read
        /// CurCarQuantitativeItem. The plant and background sprites come from pic2 in either mode,
        /// and both small plant icons share one sprite.
        /// </summary>
        public void SetShow(CarQuantitativeItem carQuantitativeItem, bool islock)
        {
            CurLock = islock;
            CurCarQuantitativeItem = carQuantitativeItem;
            Lb_Name.text = CurCarQuantitativeItem.name;
            TextLv.text = "Lv" + CurCarQuantitativeItem.lv;
            if (islock)
            {
                SetLock();
            }
            else
            {
                SetUpGrade();
            }
            ImgPlant1.sprite = Resources.Load<Sprite>("CarMainTex/big_plant" + CurCarQuantitativeItem.pic2);
            ImgPlant2.sprite = Resources.Load<Sprite>("CarMainTex/sm_plant" + CurCarQuantitativeItem.pic2);
            ImgPlant3.sprite = Resources.Load<Sprite>("CarMainTex/sm_plant" + CurCarQuantitativeItem.pic2);
            Bg_Plant.sprite = Resources.Load<Sprite>("CarMainTex/bg_plant" + CurCarQuantitativeItem.pic2);
        }

        /// <summary>
        /// Shows the car icon, the required level and the unlock cost. The cost is written on both
        /// the enabled and the disabled button, so whichever is visible shows it.
        /// </summary>
        public void SetLock()
        {
            CarImage.sprite = Resources.Load<Sprite>("Car2dTex/" + CurCarQuantitativeItem.pic0);
            Lb_CaseType.text = "通关第" + CurCarQuantitativeItem.unlocklv + "关";
            BigInt unlockprice = new BigInt(CurCarQuantitativeItem.unlock);
            BigInt coin = ConfigManager.CurPlayerConfig.Coin;
            Lb_UnlockPrice.text = unlockprice.GetUnitText();
            Lb_GetLockPrice.text = unlockprice.GetUnitText();

            RootUpgrade.gameObject.SetActive(false);
            RootUnLock.gameObject.SetActive(true);
            // Unlocking needs both enough coins and a reached level: CaseIndex of at least
            // unlocklv. UpdateItemBt checks the same.
            if (coin >= unlockprice && ConfigManager.CurPlayerConfig.CaseIndex >= CurCarQuantitativeItem.unlocklv)
            {
                Bt_Getlock.gameObject.SetActive(true);
                Bt_Unlock.gameObject.SetActive(false);
            }
            else
            {
                Bt_Getlock.gameObject.SetActive(false);
                Bt_Unlock.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The body sprite name is pic0 with "a" inserted at index 2, so "xy1" becomes "xya1"; pic0
        /// needs at least two characters. Example: price 2000 with a sponsor value of 75 shows 1500
        /// and enables upgrading at 1500 coins or more. The earnings label and icons then follow
        /// the same rules as CurEarn and SetCarUpIcon.
        /// </summary>
        public void SetUpGrade()
        {
            
            CarBodyImg.sprite = Resources.Load<Sprite>("Car2dTex/" + CurCarQuantitativeItem.pic0.Insert(2, "a"));

            RootUpgrade.gameObject.SetActive(true);
            RootUnLock.gameObject.SetActive(false);
            int cutprice = 100;

            if (PlayerPrefs.HasKey("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2))
            {
                cutprice = PlayerPrefs.GetInt("Sponsor_" + CurCarQuantitativeItem.id + "_" + 2);
            }
            BigInt CurPrice = new BigInt(CurCarQuantitativeItem.price)*cutprice/100;
            BigInt Coin = ConfigManager.CurPlayerConfig.Coin;
            LbUpGradePrice.text = CurPrice.GetUnitText();
            LbUnUpGradePrice.text = CurPrice.GetUnitText();
            if (Coin >= CurPrice)
            {
                Bt_UpGrade.gameObject.SetActive(true);
                Bt_UnUpgrade.gameObject.SetActive(false);
            }
            else
            {
                Bt_UpGrade.gameObject.SetActive(false);
                Bt_UnUpgrade.gameObject.SetActive(true);
            }
            LbEarn.text = CurEarn().GetUnitText();
            ImgEarnUp.gameObject.SetActive(false);
            ImgEarnDown.gameObject.SetActive(false);
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(444))
            {
                if (ConfigManager.CurPlayerConfig.bufConfig[444].BuildId == CurCarQuantitativeItem.id)
                {
                    ImgEarnUp.gameObject.SetActive(true);
                }
            }
            else if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(445))
            {
                if (ConfigManager.CurPlayerConfig.bufConfig[445].BuildId == CurCarQuantitativeItem.id)
                {
                    ImgEarnDown.gameObject.SetActive(true);
                }
            }
        }

    }
}
