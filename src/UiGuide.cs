/*
 * Drives the first-run tutorial as steps 0 to 5, stored in curindex. Each SetShow call switches
 * between the start-menu root and the in-race root, shows that step's controls and moves a pulsing
 * pointer image onto the button to press. LockClick grants the first car at step 0, UiGetCar.Hide
 * moves the guide to step 2, ClickOk checks the player name at step 3, and ClickBegin launches the
 * first race at step 4. The PlayerPrefs key "Guide" is set to 1 by ClickBegin and to 2 by
 * ClickGameBegin. UiGetCar treats a missing key as the tutorial still running.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UiGuide:ItemBase
{
    private static UiGuide self;

    private Button Bt_Lock;

    private Text Lb_Text;

    private Button Bt_Ok;

    private Image Ani;

    private Button Bt_Change;

    private InputField InputName;

    private Button Bt_Begin;
    
    private Button Bt_GameBegin;

    private Button Bt_Random;

    /// <summary>
    /// Stays -1 until the first SetShow; ClickOk acts only at steps 2 and 3.
    /// </summary>
    private int curindex = -1;

    public static string UiName = "UI/UiGuide";

    private Transform[] rootlist = new Transform[2];

    private Text[] TipText = new Text[2];

    public static UiGuide Self
    {
        get
        {
            if (self == null)
            {
                GameObject go = BaseManage<ToolManager>.Self.LoadObj(UiName, GameManager.Self.UiRoot);
                self = new UiGuide(go.transform);
            }
            return self;
        }
    }
    public UiGuide(Transform ts)
    {
        InitTrans(ts);
        rootlist[0] = ts.Find("BeginRoot");
        rootlist[1] = ts.Find("GameRoot");
        InputName = ts.Find("BeginRoot/InputName").GetComponent<InputField>();
        Ani = ts.Find("Ani").GetComponent<Image>();
        Bt_Lock = ts.Find("BeginRoot/Bt_GetLock").GetComponent<Button>();
        Lb_Text = ts.Find("BeginRoot/BorderTip/Tip0").GetComponent<Text>();
        Bt_Ok = ts.Find("BeginRoot/Bt_Ok").GetComponent<Button>();

        Bt_Lock.onClick.AddListener(LockClick);
        Bt_Ok.onClick.AddListener(ClickOk);
        // Looping pointer pulse: over the first 0.5 seconds the image shrinks to zero, over the
        // next 0.5 it fades to transparent, and LoopType.Restart returns it to its starting scale
        // and colour on each one-second loop.
        Sequence seq = DOTween.Sequence();
        Bt_Random = ts.Find("BeginRoot/InputName/Bt_Random").GetComponent<Button>();
        Bt_Random.onClick.AddListener(ClickRandom);

        seq.Insert(0, Ani.transform.DOScale(0.00f, 0.5f));
        seq.Insert(0.5f, DOTween.ToAlpha(() => Ani.color, x => Ani.color = x, 0, 0.5f));
        seq.SetLoops(-1, LoopType.Restart);
        Bt_Change = transform.Find("BeginRoot/Bt_Change").GetComponent<Button>();
        // The change button shares ClickOk with the OK button, so at step 2 either one advances to
        // step 3.
        Bt_Change.onClick.AddListener(ClickOk);
        Bt_Begin = transform.Find("BeginRoot/Bt_Begin").GetComponent<Button>();
        Bt_Begin.onClick.AddListener(ClickBegin);
        // The start button stays hidden until step 4 turns it on; no other step changes it.
        Bt_Begin.gameObject.SetActive(false);
        Bt_GameBegin = transform.Find("GameRoot/Bt_Ok").GetComponent<Button>();
        Bt_GameBegin.onClick.AddListener(ClickGameBegin);

        TipText[0] = transform.Find("GameRoot/img0/Text").GetComponent<Text>();
        TipText[1] = transform.Find("GameRoot/img1/Text").GetComponent<Text>();
        // Entries 10 and 9 of the language table supply the two in-race tip texts.
        TipText[0].text = ConfigManager.ClientLanguageConfig[10].key;
        TipText[1].text = ConfigManager.ClientLanguageConfig[9].key;

    }

    private void ClickRandom()
    {
        // Suggests a random AI name. Random.Range with int arguments excludes the maximum, so the
        // index is always valid. An empty list would fail here.
        int nameindex = Random.Range(0, ConfigManager.CurAiConfig.list.Count);
        InputName.text = ConfigManager.CurAiConfig.list[nameindex].name;
    }
    /// <summary>
    /// Confirms step 5: it stores Guide as 2, shows UiGame, resets the camera, plays the start
    /// sound and closes the loading and tutorial panels.
    /// </summary>
    private void ClickGameBegin()
    {
        PlayerPrefs.SetInt("Guide", 2);
        UiGame.Self.SetShow();
        GameManager.Self.ResetCamPos();
        SoundHelper.Self.PlaySound("start", 2, 1);
        UiLoading.Self.Hide();
        Hide();
    }
    private void ClickBegin()
    {
        // Setting ClickBegin makes UiGetCar.SetShow queue any car award instead of showing it
        // while the race starts.
        UiGameBegin.Self.ClickBegin = true;
        UiLoading.Self.SetShow();
        // The player is re-initialised and stopped and the AI set is loaded before the track for
        // the saved CaseIndex loads asynchronously.
        PeopleController.Self.InitProperty();
        PeopleController.Self.StopGame();
        AiManager.Self.LoadAiCase();
        // CaseLoaded is an empty completion callback, passed only because AsyncLoadCase expects one.
        GameManager.Self.StartCoroutine(MapManager.Self.AsyncLoadCase(ConfigManager.CurPlayerConfig.CaseIndex, CaseLoaded));
        UiGameBegin.Self.Hide();
        PlayerPrefs.SetInt("Guide", 1);
        Hide();
    }

    public void CaseLoaded(string name, float seconds)
    {
    }
    public void ClickOk()
    {
        // Step 2 only advances; step 3 checks the typed name; any other step ignores the click.
        if (curindex == 2)
        {
            SetShow(3);
        }
        else if (curindex == 3)
        {
            // The checks run in order: more than six characters, empty, the literal "1", then any
            // sensitive-word key found in the name. Each failure writes a message and stays at
            // step 3.
            if (InputName.text.Length > 6)
            {
                Lb_Text.text = ConfigManager.ClientLanguageConfig[6].key;
            }
            else if (InputName.text == string.Empty)
            {
                Lb_Text.text = ConfigManager.ClientLanguageConfig[7].key;
            }
            else if (InputName.text == "1")
            {
                Lb_Text.text = ConfigManager.ClientLanguageConfig[8].key;
            }
            else
            {
                bool hassensitive = false;
                // This is a substring match against every key of ClientMinganConfig, which
                // SetShow(3) loads before a name can be submitted; the first match stops the scan.
                foreach (KeyValuePair<string, MinganItem> item in ConfigManager.ClientMinganConfig)
                {
                    if (InputName.text.Contains(item.Key))
                    {
                        hassensitive = true;
                        break;
                    }
                }
                if (!hassensitive)
                {
                    // The name is saved to the player config only if it passes every check, and
                    // then the guide moves to step 4.
                    ConfigManager.CurPlayerConfig.Name = InputName.text;
                    SetShow(4);
                }
                else
                {
                    Lb_Text.text = "您输入的名字有敏感字.";
                }
            }
        }
    }
    public override void Show()
    {
        base.Show();
        // The whole guide root is scaled straight to GameManager's screen-fit coefficients, with
        // no tween.
        transform.localScale = new Vector3(GameManager.Self.XBigCoefficient, GameManager.Self.YBigCoefficient, GameManager.Self.ZBigCoefficient);
    }
    public void SetShow(int index)
    {
        Show();
        // curindex is updated even for an index outside 0 to 5; such an index only shows the panel
        // and leaves every child as it was.
        curindex = index;
        if (index == 0)
        {
            rootlist[0].gameObject.SetActive(true);
            rootlist[1].gameObject.SetActive(false);
            Bt_Lock.gameObject.SetActive(true);
            Bt_Ok.gameObject.SetActive(false);
            InputName.gameObject.SetActive(false);
            Ani.gameObject.SetActive(true);
            // In each step the pointer sits on the button to press: the lock button here, OK at
            // steps 2 and 3, start at step 4 and the in-race OK at step 5.
            Ani.transform.position = Bt_Lock.transform.position;
            Bt_Change.gameObject.SetActive(false);
            // The table stores line breaks as a backslash followed by n; Replace turns them into
            // real newlines.
            Lb_Text.text = ConfigManager.ClientLanguageConfig[ 1].key.Replace("\\n", "\n");
        }
        else if (index == 1)
        {
            rootlist[0].gameObject.SetActive(true);
            rootlist[1].gameObject.SetActive(false);
            // Step 1 shows only the message, with no pointer or buttons; in this code,
            // UiGetCar.Hide is what later calls SetShow(2).
            Ani.gameObject.SetActive(false);
            Bt_Lock.gameObject.SetActive(false);
            Bt_Ok.gameObject.SetActive(false);
            Bt_Change.gameObject.SetActive(false);
            InputName.gameObject.SetActive(false);
            Lb_Text.text = ConfigManager.ClientLanguageConfig[2].key;
        }
        else if (index == 2)
        {
            rootlist[0].gameObject.SetActive(true);
            rootlist[1].gameObject.SetActive(false);
            Bt_Lock.gameObject.SetActive(false);
            Bt_Ok.gameObject.SetActive(true);
            Bt_Change.gameObject.SetActive(true);
            InputName.gameObject.SetActive(false);
            Ani.gameObject.SetActive(true);
            Ani.transform.position = Bt_Ok.transform.position;
            Lb_Text.text = ConfigManager.ClientLanguageConfig[3].key;
        }
        else if (index == 3)
        {
            // Loads the sensitive-word table that ClickOk checks at this step, then fills the
            // field with a random AI name as ClickRandom does.
            ConfigManager.InitMinganConfig();
            rootlist[0].gameObject.SetActive(true);
            rootlist[1].gameObject.SetActive(false);
            Bt_Lock.gameObject.SetActive(false);
            Bt_Ok.gameObject.SetActive(true);
            Bt_Change.gameObject.SetActive(false);
            Lb_Text.text = ConfigManager.ClientLanguageConfig[ 4].key;
            int nameindex = Random.Range(0, ConfigManager.CurAiConfig.list.Count);
            InputName.text = ConfigManager.CurAiConfig.list[nameindex].name;
            InputName.gameObject.SetActive(true);
            Ani.gameObject.SetActive(true);
            Ani.transform.position = Bt_Ok.transform.position;
        }
        else if (index == 4)
        {
            rootlist[0].gameObject.SetActive(true);
            rootlist[1].gameObject.SetActive(false);
            Bt_Lock.gameObject.SetActive(false);
            Bt_Begin.gameObject.SetActive(true);
            Bt_Ok.gameObject.SetActive(false);
            Bt_Change.gameObject.SetActive(false);
            InputName.gameObject.SetActive(false);
            Lb_Text.text = ConfigManager.ClientLanguageConfig[5].key;
            Ani.gameObject.SetActive(true);
            Ani.transform.position = Bt_Begin.transform.position;
        }
        else if (index == 5)
        {
            // Step 5 switches to the in-race root and leaves the start-menu children as they were.
            rootlist[0].gameObject.SetActive(false);
            rootlist[1].gameObject.SetActive(true);
            Ani.gameObject.SetActive(true);
            Ani.transform.position = Bt_GameBegin.transform.position;
        }
    }
    public void LockClick()
    {
        // Takes row 1 of CurCarQuantitativeConfig, resets its lv to 0 and stores it in buildConfig
        // under its id. A BufItem built with that row's cd is stored in bufConfig under its BufId,
        // and car 1 becomes the current car.
        CarQuantitativeItem line =  ConfigManager.CurCarQuantitativeConfig[1];

        line.lv = 0;

        BufItem timer = new BufItem(1, 1, ConfigManager.CurCarQuantitativeConfig[1].cd,0, 1,1);
        
        ConfigManager.CurPlayerConfig.buildConfig.Add(line.id, line);
        ConfigManager.CurPlayerConfig.bufConfig.Add(timer.BufId, timer);
        ConfigManager.CurPlayerConfig.CarIndex = 1;
        Lb_Text.text = ConfigManager.ClientLanguageConfig[2].key;
        // After the grant, the start menu is shown, AutoIE starts and the guide moves to step 1.
        UiGameBegin.Self.SetShow();
        AutoIE.Self.StartIe();
        SetShow(1);
    }
}
