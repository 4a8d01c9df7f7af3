/*
 * Unlock reveal for the airdrop or double button, kept as a lazily created singleton that starts
 * hidden. SetShow records the unlock in PlayerPrefs and shows a double-size copy of the chosen
 * button over a dark backdrop with a header. ClickNext then flies the copy onto the real button in
 * UiGameBegin. Only after that does it hide the panel and call UiGameBegin.SetBt.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiShowBt : ItemBase
{
    public static string UiName = "UI/UiShowBt";
    private static UiShowBt self;

    private Text TextHead;
    private Transform AniRoot;
    private Button Bt_Next;
    private GameObject Bg_Black;
    /// <summary>
    /// Index 0 is the airdrop copy and index 1 the double copy.
    /// </summary>
    private Transform[] BtList = new Transform[2];
    private int curtype = -1;

    public UiShowBt(Transform ts)
    {
        InitTrans(ts);
        Bg_Black = ts.Find("Bg").gameObject;
        AniRoot = transform.Find("Root");
        BtList[0] = AniRoot.Find("Bt_Kongtou");
        BtList[1] = AniRoot.Find("Bt_Double");
        TextHead = AniRoot.Find("Text").GetComponent<Text>();
        Bt_Next = AniRoot.Find("Bt_Ok").GetComponent<Button>();
        Bt_Next.onClick.AddListener(ClickNext);
        // base.Hide skips the override, so construction does not call UiGameBegin.SetRed.
        base.Hide();
    }

    public static UiShowBt Self
    {
        get
        {
            if (self == null)
            {
                var obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiShowBt(obj.transform);
            }

            return self;
        }
    }

    /// <summary>
    /// Hides the prompt and backdrop, then moves the large copy to the real button's position. The
    /// panel is hidden and the real button enabled only after the 0.5 s move.
    /// </summary>
    void ClickNext()
    {
        Bt_Next.gameObject.SetActive(false);
        Bg_Black.gameObject.SetActive(false);
        // Any type other than 1 uses the double copy.
        if (curtype == 1)
        {
            BtList[0].DOScale(Vector3.one, 0.5f);
            BtList[0].DOMove(UiGameBegin.Self.Bt_Kongtou.transform.position, 0.5f).OnComplete(() =>
            {
                Hide();
                UiGameBegin.Self.SetBt();
            });
        }
        else
        {
            BtList[1].DOScale(Vector3.one, 0.5f);
            BtList[1].DOMove(UiGameBegin.Self.Bt_Double.transform.position, 0.5f).OnComplete(() =>
            {
                Hide();
                UiGameBegin.Self.SetBt();
            });
        }
    }

    public void SetShow(int type)
    {
        // The backdrop and OK button are turned back on here because ClickNext turns them off.
        Bg_Black.gameObject.SetActive(true);
        curtype = type;
        Bt_Next.gameObject.SetActive(true);
        // Both copies are reset to scale 2, undoing the shrink to 1 done by the previous
        // ClickNext.
        BtList[0].localScale = new Vector3(2, 2, 2);
        BtList[1].localScale = new Vector3(2, 2, 2);
        // A type other than 1 or 2 stores no flag and leaves the copies' visibility and the header
        // as they were.
        if (type == 1)
        {
            PlayerPrefs.SetInt("KongtouSw", 1);
            BtList[0].gameObject.SetActive(true);
            BtList[1].gameObject.SetActive(false);
            TextHead.text = "解锁空投";
        }
        else if (type == 2)
        {
            PlayerPrefs.SetInt("DoubleSw", 1);
            BtList[0].gameObject.SetActive(false);
            BtList[1].gameObject.SetActive(true);
            TextHead.text = "解锁双倍";
        }

        Show();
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
        // Hiding is immediate, with no tween, right after SetRed on the game screen.
        UiGameBegin.Self.SetRed();
        AniRoot.localScale = Vector3.zero;
        base.Hide();
    }
}
