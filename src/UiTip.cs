/*
 * Pooled toast messages. SetShow hands the text to the first idle TipItem, or clones the template
 * when all are busy. Each item animates in, slides away and marks itself idle again through its
 * isplay flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UiTip : ItemBase
{

    private static UiTip self;
    public static string UiName = "UI/UiTip";

    #region 数据
    public class TipItem : ItemBase
    {
        Image Bg;
        Text LbTip;
        public bool isplay;
        public TipItem(Transform ts)
        {
            InitTrans(ts);
            LbTip = ts.Find("Text").GetComponent<Text>();
        }
        public void SetShow(string text)
        {
            // isplay stays true for the whole sequence, about 2.3 s, so overlapping calls get
            // separate items.
            isplay = true;
            Show();
            LbTip.text = text;
            Father.transform.localScale = Vector3.zero;
            Father.transform.localPosition = new Vector3(0, 665, 0);
            Sequence sequence = DOTween.Sequence();
            // Pops in over 0.2 s at y 665, waits until 1.5 s, then slides to x -2000 over 0.8 s
            // before hiding and freeing the item.
            sequence.Insert(0, Father.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.InOutCirc));
            sequence.Insert(1.5f, Father.transform.DOLocalMoveX(-2000f, 0.8f).SetEase(Ease.InOutCirc));
            sequence.AppendCallback(() => {
                Hide();
                isplay = false;
            });
        }
    }
    #endregion

    /// <summary>
    /// 构造
    /// </summary>
    public UiTip(Transform transform)
    {
        InitTrans(transform);
        list = new List<TipItem>();
        // The template is hidden and doubles as the first pooled item.
        template = new TipItem(transform.Find("Item"));
        template.Hide();
        list.Add(template);
        Hide();
    }

    TipItem template;
    List<TipItem> list = new List<TipItem>();   
    public static UiTip Self
    {
        get
        {
            if (self == null)
            {
                GameObject obj = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiTip(obj.transform);
            }
            return self;
        }
    }
    
    public override void Hide()
    {
        base.Hide();
    }
    public override void Show()
    {
        base.Show();     
    }
    public void SetShow(string text)
    {
        bool isplay = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isplay)
            {
                list[i].SetShow(text);
                isplay = true;
                break;
            }
        }

        if (!isplay)
        {
            GameObject obj = GameObject.Instantiate(template.Father.gameObject);
            obj.transform.SetParent(list[0].transform.parent);
            TipItem tip = new TipItem(obj.transform);
            list.Add(tip);
            // Clones are named by their index in the pool, so the second item is named "1".
            tip.Father.name = (list.Count - 1).ToString();
            tip.SetShow(text);
        }
        // Moves the panel to the end of its siblings so it draws above other UI.
        transform.SetAsLastSibling();
        Show();
    }
}
