/*
 * Loading overlay, created lazily as a singleton, that flips four sprites loaded from Resources as
 * Fireworks/load0 to load3 on one Image every 0.15 s. The animation coroutine runs on GameManager
 * rather than on this object. The callback given to SetShow runs when Hide is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiLoading : ItemBase
{
    public static string UiName = "UI/UiLoading";
    private static UiLoading self;
    private Sprite[] img = new Sprite[4];
    private System.Action Callback;
    private Image AniImg;
    private Coroutine AniCor;

    public UiLoading(Transform ts)
    {
        InitTrans(ts);
        AniImg = ts.Find("Img").GetComponent<Image>();
        for (var i = 0; i < img.Length; i++)
        {
            img[i] = Resources.Load<Sprite>("Fireworks/load" + i);
        }
    }

    public static UiLoading Self
    {
        get
        {
            if (self == null)
            {
                var obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiLoading(obj.transform);
            }

            return self;
        }
    }

    public void SetShow(System.Action action = null)
    {
        Show();
        Callback = action;
        // Each call stops the previous animation coroutine on GameManager before starting one. A
        // coroutine otherwise stops once Father is inactive when its inner loops complete, which
        // takes up to 3 s (5 × 4 × 0.15 s).
        if (AniCor != null)
        {
            GameManager.Self.StopCoroutine(AniCor);
        }
        AniCor = GameManager.Self.StartCoroutine(Ani());
    }

    IEnumerator Ani()
    {
        // Activity is checked only between full rounds of 20 frames, so a hidden overlay keeps
        // changing the sprite until the round ends.
        while (Father.activeSelf)
        {
            for (var i = 0; i < 5; i++)
            {
                for (int k = 0; k < img.Length; k++)
                {
                    AniImg.sprite = img[k];
                    yield return new WaitForSeconds(0.15f);
                }
            }
        }
    }

    public override void Show()
    {
        base.Show();
        // The scale is set instantly, with no tween, unlike the other pop-ups.
        transform.localScale = new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
    }

    public override void Hide()
    {
        // The callback runs before deactivation and is then cleared, so it fires at most once per
        // SetShow; a second SetShow before Hide replaces it without running it.
        if (Callback != null)
        {
            Callback();
        }

        Callback = null;
        base.Hide();
    }
}
