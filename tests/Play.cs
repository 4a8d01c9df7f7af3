using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its screens in static fields, so games run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game started as the host starts it, on a PlayerPrefs file of its own, with its printed
/// output and the engine's error log.
/// </summary>
public class Play
{
    public readonly string PrefsFile;
    public readonly StringWriter Errors = new StringWriter();
    private readonly StringWriter Out = new StringWriter();
    private readonly GameHost Host;

    /// <summary>
    /// A fresh start from the splash screen on prefsFile (a new one when null), run for splash
    /// seconds: by 6 the Game scene is up.
    /// </summary>
    public Play(string prefsFile = null, float splash = 6)
    {
        Engine.Reset();
        // The screens' lazy singletons are plain objects that outlive the scene.
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            FieldInfo self = type.GetField("self", BindingFlags.Static | BindingFlags.NonPublic);
            if (self != null && !type.ContainsGenericParameters)
            {
                self.SetValue(null, null);
            }
        }
        UnityEngine.Random.InitState(1);
        Console.SetError(Errors);
        PrefsFile = prefsFile ?? NewFile();
        PlayerPrefs.FilePath = PrefsFile;
        Host = new GameHost(Out);
        Host.Start();
        Host.Exec("wait " + splash.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static string NewFile()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }

    /// <summary>
    /// A returning player's save as SavePlayerConfig writes it: tutorial done, day 1 claimed,
    /// these lines unlocked and cars owned (the first one driven), left secondsAway ago.
    /// </summary>
    public static string Returning(string coin, int[] lines, int[] cars, int secondsAway = 10, int caseIndex = 1)
    {
        PlayerPrefs.FilePath = NewFile();
        CarQuantitativeConfig model = new CarQuantitativeConfig();
        model.Unserialized(File.ReadAllText(Path.Combine(Resources.Root, "MapConfig/carmodel.json")));
        PlayerConfig config = new PlayerConfig();
        config.Name = "阿飞";
        config.CaseIndex = caseIndex;
        config.CarIndex = cars[0];
        config.Coin = coin;
        config.LeaveCoinLv = 1;
        config.LeaveTime = (ConfigManager.GetTimeStamp(true) - secondsAway).ToString();
        config.buildConfig = new List<CarQuantitativeItem>();
        config.bufConfig = new BufConfig();
        config.bufConfig.list = new List<BufItem>();
        config.CarList = new List<UseCar>();
        foreach (int line in lines)
        {
            CarQuantitativeItem item = model.list.Find(x => x.id == line);
            config.buildConfig.Add(item);
            config.bufConfig.list.Add(new BufItem(line, line, item.cd, 0, 1, 1));
        }
        foreach (int car in cars)
        {
            config.CarList.Add(new UseCar(car));
        }
        PlayerPrefs.SetString("PlayerConfig", config.Serialized().ToString());
        PlayerPrefs.SetInt("Guide", 2);
        PlayerPrefs.SetInt("SignDay", 1);
        PlayerPrefs.SetInt("HasSignDay", 1);
        PlayerPrefs.SetInt("PlayCount", 1);
        // No random car event pops up unless a test asks for one.
        PlayerPrefs.SetInt("ramcarnub", 3);
        PlayerPrefs.Save();
        return PlayerPrefs.FilePath;
    }

    /// <summary>
    /// Closes the wheel and the offline earnings that greet a returning player.
    /// </summary>
    public Play ToMenu()
    {
        Run("tap UiTurnTable/Root/Bt_Close", "wait 1", "tap UiOffline/Root/Bt_Close", "wait 1");
        return this;
    }

    /// <summary>
    /// Carries out host commands; gives what they printed.
    /// </summary>
    public string Run(params string[] lines)
    {
        int start = Out.ToString().Length;
        foreach (string line in lines)
        {
            Host.Exec(line);
        }
        return Out.ToString().Substring(start);
    }

    /// <summary>
    /// What the screen shows under filter.
    /// </summary>
    public string Show(string filter = "")
    {
        return Run("show " + filter);
    }

    public void Quit()
    {
        Host.Exec("quit");
    }

    public static UsePlayConfig Player
    {
        get { return ConfigManager.CurPlayerConfig; }
    }

    public void NoErrors()
    {
        Assert.DoesNotContain("Exception", Errors.ToString());
    }
}
