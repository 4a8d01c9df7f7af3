/*
 * Presents a newly obtained car in a popup. It makes the car the player's current one, fills in
 * the picture and label, scales the panel in and plays a firework flipbook. SetShow does not open
 * the popup while UiGameBegin's ClickBegin flag is set or UiShowBt's Father object is active; in
 * those cases it only stores the car index in UiGameBegin.Self.needshowcar. The single instance is
 * built from a loaded prefab on first use. If the "Guide" preference is still unset, closing the
 * popup moves the tutorial to its step 2.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiGetCar : ItemBase
{
	private static UiGetCar self;

    private Button Bt_Ok;

    private Text Lb_Name; 

    private Image CarImg;         

    private Transform AniRoot;     

    public static string UiName = "UI/UiGetCar";

	/// <summary>
	/// Loads the prefab under the UI root and wraps it on first access; later reads return the same
	/// instance.
	/// </summary>
	public static UiGetCar Self
	{
		get
		{
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiGetCar(go.transform);
            }
            return self;
		}
	}

    public UiGetCar(Transform ts)
    {
        InitTrans(ts);
        AniRoot = ts.Find("Root");

        Bt_Ok = AniRoot.Find("Bt_Ok").GetComponent<Button>();
        Lb_Name = AniRoot.Find("Lb_Name").GetComponent<Text>();
        CarImg = AniRoot.Find("CarSp").GetComponent<Image>();
        Bt_Ok.onClick.AddListener(ClickOk);
        // Twelve frames, fireworks0 through fireworks11, are loaded once here and reused by every
        // FireAni run.
        fireSprites = new Sprite[12]; 
        for (int i = 0; i < fireSprites.Length; i++)
        {
            fireSprites[i] = Resources.Load<Sprite>("Fireworks/fireworks"+i);
        }

        FireImg[0] = AniRoot.Find("Fire0").GetComponent<Image>();
        FireImg[1] = AniRoot.Find("Fire1").GetComponent<Image>();
        // Starts hidden, as a car won during a race is only shown once the menu is back.
        base.Hide();
    }

    private void ClickOk()
    {
        Hide();
    }

    public void SetShow(int CarIndex)
    {
        // UiGuide.ClickBegin sets this flag when the first race is launched; while it is set, the
        // car is only queued and nothing is shown or changed.
        if (UiGameBegin.Self.ClickBegin)  
        {
            UiGameBegin.Self.needshowcar = CarIndex; 
            return;
        }

        if (UiShowBt.Self.Father.activeSelf)
        {
            UiGameBegin.Self.needshowcar = CarIndex; 
            return;
        }

        // Only a different index reassigns the current car and re-runs InitProperty; showing the
        // car already in use leaves both alone.
        if (ConfigManager.CurPlayerConfig.CarIndex != CarIndex)
        {
            ConfigManager.CurPlayerConfig.CarIndex = CarIndex;
            PeopleController.Self.InitProperty();
        }

        CarImg.sprite = Resources.Load<Sprite>("Car2dTex/" + ConfigManager.ClientCarConfig[CarIndex].pic);
        // A speed of exactly 1 is shown as a fixed word instead of a number; any other value is
        // appended as digits, e.g. speed 3 gives the name, three spaces, then "3".
        if (ConfigManager.ClientCarConfig[CarIndex].speed != 1)
        {
            Lb_Name.text = ConfigManager.ClientCarConfig[CarIndex].name + "   " + ConfigManager.ClientCarConfig[CarIndex].speed;
        }
        else
        {
            Lb_Name.text = ConfigManager.ClientCarConfig[CarIndex].name + "   " + "极高";
        }
        Show();
        UiGameBegin.Self.SetCar();
        // Both fire images are hidden before the coroutine starts, and the coroutine turns them
        // back on at its first step.
        FireImg[0].gameObject.SetActive(false);
        FireImg[1].gameObject.SetActive(false);
        GameManager.Self.StartCoroutine(FireAni());
    }
    
    Sprite[] fireSprites;
    Image[] FireImg = new Image[2];

    /// <summary>
    /// Steps both images through the same twelve frames at 0.1 seconds each, so the effect lasts
    /// about 1.2 seconds before they are hidden again; GameManager runs the coroutine.
    /// </summary>
    private IEnumerator FireAni()
    {
        FireImg[0].gameObject.SetActive(true);
        FireImg[1].gameObject.SetActive(true);
        for (int i = 0; i < fireSprites.Length; i++)
        {
            FireImg[0].sprite = fireSprites[i];
            FireImg[1].sprite = fireSprites[i];
            yield return new WaitForSeconds(0.1f);
        }
        FireImg[0].gameObject.SetActive(false);
        FireImg[1].gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();

        SoundHelper.Self.PlaySound("newcar", 2, 1f);
        if (!PlayerPrefs.HasKey("Guide"))
        {
            UiGuide.Self.Hide();
        }
        // Starting from zero scale, the panel grows in 0.3 seconds to the screen-fit coefficients
        // held by GameManager.
        AniRoot.localScale = Vector3.zero;
        AniRoot.DOScale(new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient), 0.3f).SetEase(Ease.InCubic);
    }

    public override void Hide()
    {
        SoundHelper.Self.PlaySound("newcar2", 2, 1f);
        // base.Hide waits until the 0.5 second shrink completes, so the object stays active during
        // the tween; the tutorial step is also shown only at that point.
        AniRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            if (!PlayerPrefs.HasKey("Guide"))
            {
                UiGuide.Self.SetShow(2);
            }
            base.Hide();
        });
    }
}
