using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clock of the idle game. Every 0.1 s of game time it adds the time passed to each BufItem
/// in the player's bufConfig: a type 1 timer pays its production line at the end of each cycle
/// and starts again, every other buff is a timed boost that is removed once its time is up.
/// </summary>
public class AutoIE : MonoBehaviour
{
    private static AutoIE self;

    public static AutoIE Self
    {
        get
        {
            if (self == null)
            {
                var go = new GameObject();
                go.name = "AutoIE";
                self = go.AddComponent<AutoIE>();
            }

            return self;
        }
    }

    private const float TickTime = 0.1f;
    private bool IsRun;
    private float PassTime;

    /// <summary>
    /// Starts the clock once; it is called from several paths, and a second clock would pay twice.
    /// </summary>
    public void StartIe()
    {
        IsRun = true;
    }

    void Update()
    {
        if (!IsRun)
        {
            return;
        }
        PassTime += Time.deltaTime;
        if (PassTime >= TickTime)
        {
            UpdateBuf(PassTime);
            PassTime = 0;
        }
    }

    void UpdateBuf(float time)
    {
        var bufConfig = ConfigManager.CurPlayerConfig.bufConfig;
        bool hasend = false;
        // Keys are copied first: a payout can open screens, and an ended boost is removed here.
        foreach (int key in new List<int>(bufConfig.Keys))
        {
            BufItem buf = bufConfig[key];
            buf.UseTime += time;
            float over = buf.UseTime - buf.NeedTime;
            bool isend = over >= 0;
            if (isend)
            {
                buf.UseTime = buf.NeedTime;
            }
            if (buf.Type == 1)
            {
                // A full cycle is reported as NeedTime, so the line sees it complete before it is
                // paid; then the next cycle starts with the time past its end.
                GameManager.Self.UpdateBuffer(buf.BuildId, buf.UseTime, buf.NeedTime);
                if (isend)
                {
                    GameManager.Self.UpdateBuildEarn(buf.BuildId);
                    buf.UseTime = over;
                }
                continue;
            }
            if (key == 555 && GameManager.Self.UpdateDoubleBuf != null)
            {
                GameManager.Self.UpdateDoubleBuf(buf.BuildId, buf.UseTime, buf.NeedTime);
            }
            else if (buf.Type == 2 && GameManager.Self.UpdateKongtouBuf != null)
            {
                GameManager.Self.UpdateKongtouBuf(buf.BuildId, buf.UseTime, buf.NeedTime);
            }
            if (isend)
            {
                bufConfig.Remove(key);
                hasend = true;
            }
        }
        if (hasend)
        {
            UiGameBegin.Self.SetRed();
            UiGameBegin.Self.SetCarRamIcon();
        }
    }
}
