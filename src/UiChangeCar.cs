/*
 * Shows a panel with one row per key of CurPlayerConfig.CarList and lets the player make one of
 * those cars current. The static Self property loads the prefab under the UI root on first use and
 * caches the wrapper. SetShow refills the rows before it plays the open animation. Picking a car
 * writes CarIndex, calls PeopleController.Self.InitProperty and refills every row. Closing shrinks
 * the panel and reopens UiGameBegin.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Change-car screen: one row for each car the player owns; the chosen one is driven in the next
/// race.
/// </summary>
public class UiChangeCar : ItemBase
{
    private static UiChangeCar self;

    public static string UiName = "UI/UiChangeCar";

    Button Bt_Close;
    Transform AniRoot;
    Transform BgImage;
    GameObject ItemObj;

    List<UiItem> UiList = new List<UiItem>();

    public UiChangeCar(Transform ts)
    {
        InitTrans(ts);
        BgImage = ts.Find("Bg");
        AniRoot = ts.Find("Root");
        ItemObj = AniRoot.Find("ScrollView/Viewport/Content/Item").gameObject;
        // The template row found here is itself row 0, so the first car fills it and only later
        // cars need clones.
        UiList.Add(new UiItem(ItemObj.transform));
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Bt_Close.onClick.AddListener(ClickClose);
    }

    public static UiChangeCar Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiChangeCar(obj.transform);
            }
            return self;
        }
    }

    void ClickClose()
    {
        SoundHelper.Self.PlaySound("buttonx", 2, 1);
        Hide();
        // This runs at once, not after Hide's 0.5 s shrink ends, so the begin screen is shown
        // while this panel is still shrinking.
        UiGameBegin.Self.SetShow();
    }

    public void SetShow()
    {
        Set();
        Show();
    }

    /// <summary>
    /// Fills one row per owned car, cloning the template row when there are more cars than rows.
    /// </summary>
    public void Set()
    {
        // Every row is hidden first and only rows that get a car are shown again, so with 3 rows
        // and 2 cars the third row stays hidden.
        for (int i = 0; i < UiList.Count; i++)
        {
            UiList[i].Hide();
        }
        int index = 0;
        foreach (var car in ConfigManager.CurPlayerConfig.CarList)
        {
            if (index >= UiList.Count)
            {
                GameObject clone = GameObject.Instantiate(ItemObj);
                // Clones go under the template's parent, which is the scroll view content, and
                // stay in UiList so later calls reuse them.
                clone.transform.SetParent(ItemObj.transform.parent);
                UiList.Add(new UiItem(clone.transform));
            }
            UiList[index].SetShow(car.Key);
            index++;
        }
    }

    public override void Show()
    {
        base.Show();
        AniRoot.localScale = Vector3.zero;
        BgImage.localScale = new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }

    public override void Hide()
    {
        // base.Hide runs only when the 0.5 s shrink completes, so the panel stays active until
        // then.
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            base.Hide();
        });
    }

    /// <summary>
    /// One owned car: its picture, name and speed, and a use button, or the in-use mark for the
    /// current car.
    /// </summary>
    public class UiItem : ItemBase
    {
        Image CarTex;
        Text Name;
        Text Speed;
        Button Bt_Use;
        GameObject Img_Use;
        int CarIndex;

        public UiItem(Transform ts)
        {
            InitTrans(ts);
            CarTex = ts.Find("Car").GetComponent<Image>();
            Name = ts.Find("Lb_Name").GetComponent<Text>();
            Speed = ts.Find("Lb_Speed").GetComponent<Text>();
            Bt_Use = ts.Find("Bt_Use").GetComponent<Button>();
            Img_Use = ts.Find("Img_Use").gameObject;
            Bt_Use.onClick.AddListener(ClickUse);
        }

        void ClickUse()
        {
            ConfigManager.CurPlayerConfig.CarIndex = CarIndex;
            PeopleController.Self.InitProperty();
            // Refilling every row through the shared instance moves the in-use mark from the old
            // car's row to this one.
            UiChangeCar.Self.Set();
        }

        public void SetShow(int carindex)
        {
            CarIndex = carindex;
            CarItemConfig config = ConfigManager.ClientCarConfig[carindex];
            CarTex.sprite = Resources.Load<Sprite>("Car2dTex/" + config.pic);
            Name.text = config.name;
            // A speed of 1 is shown as a label, as UiGetCar does.
            if (config.speed == 1)
            {
                Speed.text = "极高";
            }
            else
            {
                Speed.text = config.speed.ToString();
            }
            bool inuse = ConfigManager.CurPlayerConfig.CarIndex == carindex;
            Bt_Use.gameObject.SetActive(!inuse);
            Img_Use.SetActive(inuse);
            Show();
        }
    }
}
