/*
 * Sponsor panel that lists up to ten unclaimed entries from ConfigManager.ClientSponsorConfig, one
 * per pooled row. A claim records the entry in PlayerPrefs, adds its amount to a per-car-and-type
 * counter and passes its cost to ConfigManager.UpdateCoin. It then calls Set on the singleton, so
 * the claimed entry drops out and every row's affordability is recomputed. Show and Hide wrap the
 * panel in a scale tween and a banner ad.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ui赞助界面
/// </summary>
public class UiSponsor : ItemBase
{ 

    /// <summary>
    /// Backing field for Self; it is created lazily from the loaded prefab and then reused.
    /// </summary>
    private static UiSponsor self;
   
    public static string UiName = "UI/UiSponsor";

    Button Bt_Close;          //关闭按钮
    Transform AniRoot;        //动画父节点
    Transform BgImage;        //背景遮罩
   
    /// <summary>
    /// Row pool: the prefab's own row plus nine clones, ten in all, which matches the cap of ten
    /// used by SetShow and Set.
    /// </summary>
    List<UiItem> UiList = new List<UiItem>();
    public UiSponsor(Transform ts)
    {
        InitTrans(ts);
        BgImage = ts.Find("Bg");
        AniRoot = ts.Find("Root");
        GameObject ItemObj = AniRoot.Find("ScrollView/Viewport/Content/Item").gameObject;
        UiList.Add(new UiItem(ItemObj.transform));           
        
        Bt_Close = AniRoot.Find("Bt_Close").GetComponent<Button>();
        Bt_Close.onClick.AddListener(() =>
        {
            ClickClose();
        });

        // Clones are parented beside the first row so they lay out in the same scroll content.
        for (int i = 0; i < 9; i++)
        {
            GameObject clone = GameObject.Instantiate(ItemObj);
            clone.transform.SetParent(UiList[0].transform.parent);
            UiList.Add(new UiItem(clone.transform));
        }
    }
    /// <summary>
    /// UI的单例 不适用于预制体
    /// </summary>
    public static UiSponsor Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName,GameManager.Self.UiRoot);
                self = new UiSponsor(obj.transform);
            }
            return self;
        }
    }
    /// <summary>
    /// 点击关闭的事件
    /// </summary>
    void ClickClose() {  
        SoundHelper.Self.PlaySound("buttonx", 2, 1);
        Hide();
  
    }
    /// <summary>
    /// 设置显示
    /// </summary>
    public void SetShow() {
        // Every row is hidden first, so rows left over when fewer than ten entries are unclaimed
        // stay hidden.
        for (int i = 0; i < UiList.Count; i++)
        {
            UiList[i].Hide();
        }
        SdkManager.Self.DotCallAndroid(3, 1, 1, 4);
        int index = 0;
        foreach (var sponsor in ConfigManager.ClientSponsorConfig)
        {
            if (index >= 10)
            {
                break;
            }
            // An entry counts as claimed once the key "Sponsor" plus its id exists, which
            // ClickCanBuy writes; claimed entries are skipped without using a row.
            if (!PlayerPrefs.HasKey("Sponsor" + sponsor.Value.id))
            {
                UiList[index].SetShow(sponsor.Value);
                index++;
            }
        }
        Show();
    }
   
    public override void Show()
    {
        base.Show();
        SdkManager.Self.PlayBannerAd();
        AniRoot.localScale = Vector3.zero;
        // The mask is set to full scale at once, while the root grows from zero to the same scale
        // over 0.3 s.
        BgImage.localScale = new Vector3(GameManager.Self.XBigCoefficient,GameManager.Self.YBigCoefficient,GameManager.Self.ZBigCoefficient);
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }
    public override void Hide()
    {
        UiGameBegin.Self.SetRed();
        SdkManager.Self.RemoveBannerAd();
        // base.Hide waits for the shrink tween to finish, so the panel stays visible while it
        // scales down.
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(()=> {
            base.Hide();
        });
    }
    /// <summary>
    /// Same row refill as SetShow but without the SDK call or Show; ClickCanBuy uses it to refresh
    /// the panel that is already open.
    /// </summary>
    public void Set() {
        for (int i = 0; i < UiList.Count; i++)
        {
            UiList[i].Hide();
        }

        int index = 0;
        foreach (var sponsor in ConfigManager.ClientSponsorConfig)
        {
            if (index >= 10)
            {
                break;
            }
            if (!PlayerPrefs.HasKey("Sponsor" + sponsor.Value.id))
            {
                UiList[index].SetShow(sponsor.Value);
                index++;
            }
        }
    }




    #region 数据
    /// <summary>
    /// 每一个赞助的数据
    /// </summary>
    public class UiItem : ItemBase
    {
        Image CarTex;    //跑车头像
        Text Name;       //跑车名字
        Button Bt_CanBuy;    //可以购买的按钮
        Button Bt_CantBuy;     //不可以购买的按钮
        Button Bt_MvBuy;
        Text Lb_BuyMoney;    //购买可叫的钱
        Text Lb_CantBuyMoney;    //购买不可叫的钱

        SponsorItem CurItem;     //当前的道具
        public UiItem(Transform ts)
        {
            InitTrans(ts);
            CarTex = ts.Find("Car").GetComponent<Image>();
            Name = ts.Find("Lb_Name").GetComponent<Text>();
            Bt_CanBuy = ts.Find("Bt_Get").GetComponent<Button>();
            Bt_MvBuy = ts.Find("Bt_Mv").GetComponent<Button>();
            Bt_CantBuy = ts.Find("Bt_CantGet").GetComponent<Button>();
            Bt_CanBuy.onClick.AddListener(() =>
            {
                ClickCanBuy();
            });
            Lb_BuyMoney = ts.Find("Bt_Get/Lb_Nub").GetComponent<Text>();
            Lb_CantBuyMoney = ts.Find("Bt_CantGet/LbTip").GetComponent<Text>();
        }     

        void ClickCanBuy() {
            // Writing this key excludes the entry from later refills.
            PlayerPrefs.SetString("Sponsor" + CurItem.id, "1");
            // The counter key combines car id and type; for example, with 3 stored and nub 5 the
            // stored value becomes 8, and with no key yet it starts at 5.
            if (PlayerPrefs.HasKey("Sponsor_" + CurItem.scxid + "_" + CurItem.type))
            {
                int target = PlayerPrefs.GetInt("Sponsor_" + CurItem.scxid + "_" + CurItem.type);
                PlayerPrefs.SetInt("Sponsor_" + CurItem.scxid + "_" + CurItem.type, target + CurItem.nub);
            }
            else
            {
                PlayerPrefs.SetInt("Sponsor_" + CurItem.scxid + "_" + CurItem.type, CurItem.nub);
            }          
             
            // The cost is handed to UpdateCoin with the flag false, then the whole panel is
            // refilled so the list and buy buttons reflect the claim.
            ConfigManager.UpdateCoin(new BigInt(CurItem.cost), false);
            UiSponsor.Self.Set();
        }

        /// <summary>
        /// 设置显示与赞助相关的数据
        /// </summary>
        public void SetShow(SponsorItem item)
        {
            CurItem = item;
            Set(item);
            Show();
        }
        public void Set(SponsorItem item)
        {
            Bt_MvBuy.gameObject.SetActive(false);
            // scxid 100 is a special entry that skips the car config lookup and shows a fixed
            // image and the name "All".
            if (item.scxid != 100)
            {
                CarTex.sprite = Resources.Load<Sprite>("Car2dTex/" + ConfigManager.ClientCarConfig[item.scxid].pic);
                Name.text = ConfigManager.ClientCarConfig[item.scxid].name;
            }
            else {
                CarTex.sprite = Resources.Load<Sprite>("Car2dTex/2d-100");
                Name.text = "All";
            }            
            BigInt curneedMoney = new BigInt(item.cost);
            BigInt myMoney = ConfigManager.CurPlayerConfig.Coin;
            Lb_CantBuyMoney.text = curneedMoney.GetUnitText();
            Lb_BuyMoney.text = curneedMoney.GetUnitText();
            // Only one of the two buy buttons is active: the usable one when current coins are at
            // least the cost, both compared as BigInt.
            if (myMoney >= curneedMoney)
            {
                Bt_CanBuy.gameObject.SetActive(true);
                Bt_CantBuy.gameObject.SetActive(false);
            }
            else
            {
                Bt_CanBuy.gameObject.SetActive(false);
                Bt_CantBuy.gameObject.SetActive(true);
            }
        }
    }
    #endregion
}
