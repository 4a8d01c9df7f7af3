/*
 * Runs a seven-day sign-in reward panel backed by two PlayerPrefs counters: "SignDay", the day
 * reached, and "HasSignDay", the last day claimed. Set turns those counters into the progress bar,
 * seven day markers and claimed stamps, and chooses between the claim button and the
 * already-claimed button. Claiming copies SignDay into HasSignDay and closes the panel. On days 1,
 * 2, 4 and 7 it also adds one of cars 23 to 26 to the player's list and passes that car to
 * UiGetCar. SetShow is the entry point, because it runs Set and stores the optional close callback
 * that Hide invokes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UiGetPrize : ItemBase 
{
	private static UiGetPrize self;

    private Image Slider;

    private Button Bt_Get;
    private Button Bt_HasGet;

    private Button Bt_Close;

    private System.Action Callback;

    private Transform AniRoot;

    private Transform BgImage;

    public static string UiName = "UI/UiGetPrize";

    /// <summary>
    /// Four preview slots, filled in SetShow with cars 23 to 26.
    /// </summary>
    private CarImage[] Cars = new CarImage[4];

    /// <summary>
    /// One claimed-stamp image per day of the week.
    /// </summary>
    private Image[] Prize = new Image[7];

    public static UiGetPrize Self
	{
		get
		{
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiGetPrize(go.transform);
            }
            return self;
		}
	}
    
    public UiGetPrize(Transform ts)
    {
        InitTrans(ts);

        BgImage = ts.Find("Bg");

        AniRoot = transform.Find("Root");

        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i] = new CarImage(AniRoot.Find("Icon" + i));
        }

        for (int i = 0; i < Prize.Length; i++)
        {
            Prize[i] = AniRoot.Find("Body" + i + "/Image").GetComponent<Image>();
            // Indices 2, 4 and 5 are days 3, 5 and 6, the days on which ClickGetPrize grants no
            // car, so those slots are hidden.
            if (i == 2 || i == 4 || i == 5)
            {
                Prize[i].transform.parent.gameObject.SetActive(false);
            }
        }

        Slider = AniRoot.Find("SilderInfo").GetComponent<Image>();

        Bt_Get = AniRoot.Find("Bt_Get").GetComponent<Button>();
        Bt_HasGet = AniRoot.Find("Bt_HaveGet").GetComponent<Button>();

        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();

        for (int i = 0; i < circles.Length; i++)
        {
            circles[i] = new Circle(AniRoot.Find("Nub" + i));
        }

        Bt_Get.onClick.AddListener(ClickGetPrize);
        Bt_Close.onClick.AddListener(ClickHide);
    }

    private void ClickHide()
    {
        SoundHelper.Self.PlaySound("buttonx", 2, 1f);
        Hide();
    }
    private void ClickGetPrize()
    {
        // Claiming marks every day up to the current one as taken, so Set shows the
        // already-claimed button until SignDay grows.
        PlayerPrefs.SetInt("HasSignDay", PlayerPrefs.GetInt("SignDay"));

        // Hide runs before the reward is granted. HasSignDay is therefore already updated when
        // Hide calls UiGameBegin.SetRed and the close callback, and UiGetCar opens only after
        // that.
        Hide();

        int curday = PlayerPrefs.GetInt("HasSignDay");

        // Only days 1, 2, 4 and 7 carry a car, e.g. day 4 grants car 25; claiming on any other day
        // just updates the counter.
        if (curday == 1)
        {
            ConfigManager.CurPlayerConfig.CarList.Add(23, new UseCar(23));
            UiGetCar.Self.SetShow(23);
        }
        else if (curday == 2)
        {
            ConfigManager.CurPlayerConfig.CarList.Add(24, new UseCar(24));
            UiGetCar.Self.SetShow(24);
        }
        else if (curday == 4)
        {
            ConfigManager.CurPlayerConfig.CarList.Add(25, new UseCar(25));
            UiGetCar.Self.SetShow(25);
        }
        else if (curday == 7)
        {
            ConfigManager.CurPlayerConfig.CarList.Add(26, new UseCar(26));
            UiGetCar.Self.SetShow(26);
        }
    }

    public void Set()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no sign-in record reads
        // as day 0 with nothing claimed.
        int curday = PlayerPrefs.GetInt("SignDay");
        int hasday = PlayerPrefs.GetInt("HasSignDay");

        // The fill is (day-1)/7: day 1 is empty, day 4 gives 3/7, about 0.43, and day 7 or later
        // fills the bar completely.
        if (curday < 7)
        {
            float value = (curday-1) / 7.0f;
            Slider.fillAmount = value;
        }
        else
        {
            Slider.fillAmount = 1;
        }
        // The claim button appears only while the claimed day lags behind the reached day; e.g.
        // SignDay 3 with HasSignDay 2 shows Bt_Get.
        if (hasday < curday)
        {
            Bt_Get.gameObject.SetActive(true);
            Bt_HasGet.gameObject.SetActive(false);
        }
        else
        {
            Bt_Get.gameObject.SetActive(false);
            Bt_HasGet.gameObject.SetActive(true);
        }
        // The current day's marker gets state 2, earlier markers state 1 and later ones state 0.
        // With SignDay 3, markers 0 and 1 are state 1, marker 2 is state 2 and markers 3 to 6 are
        // state 0.
        for (int i = 0; i < circles.Length; i++)
        {
            if (i == curday-1)
            {
                circles[i].SetShow(2);
            }
            else if (i < curday-1)
            {
                circles[i].SetShow(1);
            }
            else
            {
                circles[i].SetShow(0);
            }
        }

        // Stamps are shown for the first HasSignDay days; HasSignDay 2 shows stamps 0 and 1. The
        // loop bound is the circle count, which equals the Prize array length of seven.
        for (int i = 0; i < circles.Length; i++)
        {
            if (i <= hasday-1)
            {
                Prize[i].gameObject.SetActive(true);
            }
            else
            {
                Prize[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Set runs after Show. The callback is replaced on every call, so a null argument clears one
    /// left from an earlier opening.
    /// </summary>
    public void SetShow(System.Action action = null)
    {
        Show();
        Set();
        Callback = action;

        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].SetShow(i+23);
        }
    }
    /// <summary>
    /// The background is set to full size at once, while only the content root animates from zero
    /// over 0.3 seconds; a banner ad plays while the panel is open.
    /// </summary>
    public override void Show()
	{
		base.Show();
        SdkManager.Self.PlayBannerAd();
        AniRoot.localScale = Vector3.zero;
        BgImage.localScale = new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
	}

    /// <summary>
    /// The red-mark refresh, banner removal and callback happen immediately; only the deactivation
    /// waits for the 0.5 second shrink.
    /// </summary>
    public override void Hide()
    {
        UiGameBegin.Self.SetRed();
        SdkManager.Self.RemoveBannerAd();
        if (Callback != null)
        {
            Callback.Invoke();
        }
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            base.Hide();
        });
    }


    /// <summary>
    /// A day marker with three background images, one of which is active at a time.
    /// </summary>
    public class Circle : ItemBase
    {
        private Image unbg;
        private Image inbg;
        private Image bigbg;
        public Circle(Transform ts)
        {
            InitTrans(ts);

            unbg = ts.Find("Bg0").GetComponent<Image>();
            inbg = ts.Find("Bg1").GetComponent<Image>();
            bigbg = ts.Find("Bg2").GetComponent<Image>();
        }

        /// <summary>
        /// 0 shows Bg0, 1 shows Bg1, and any other value shows Bg2.
        /// </summary>
        public void SetShow(int type)
        {
            if (type == 0)
            {
                unbg.gameObject.SetActive(true);
                inbg.gameObject.SetActive(false);
                bigbg.gameObject.SetActive(false);
            }
            else if (type == 1)
            {
                unbg.gameObject.SetActive(false);
                inbg.gameObject.SetActive(true);
                bigbg.gameObject.SetActive(false);
            }
            else 
            {
                unbg.gameObject.SetActive(false);
                inbg.gameObject.SetActive(false);
                bigbg.gameObject.SetActive(true);
            }
        }
    }
    private Circle[] circles = new Circle[7];
    public class CarImage :ItemBase
    {
        private Image CarSp;
        private Text Name;
        private Text Day;
        public CarImage(Transform ts)
        {
            InitTrans(ts);

            CarSp = ts.Find("Body0").GetComponent<Image>();
            Name = ts.Find("Name").GetComponent<Text>();
            Day = ts.Find("Day").GetComponent<Text>();
        }

        /// <summary>
        /// The picture and name come from the client car config. The day caption is written only
        /// for indices 101 to 104; for any other index it keeps its current text.
        /// </summary>
        public void SetShow(int CarIndex)
        {
            CarSp.sprite = Resources.Load<Sprite>("Car2dTex/" + ConfigManager.ClientCarConfig[CarIndex].pic);
            Name.text = ConfigManager.ClientCarConfig[CarIndex].name;
            if (CarIndex == 101)
            {
                Day.text = "第一天";
            }
            else if (CarIndex == 102)
            {
                Day.text = "第二天";
            }
            else if (CarIndex == 103)
            {
                Day.text = "第四天";
            }
            else if (CarIndex == 104)
            {
                Day.text = "第七天";
            }
        }
    }
}
