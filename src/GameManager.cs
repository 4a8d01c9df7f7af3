/*
 * Sets up the scene root and runs the start-up flow. Awake stores the singleton, finds child
 * objects, records the camera's starting pose and scales three coefficients by screen size against
 * a 1080x1920 reference. Start shows the loading UI and runs StartLoad, which loads or creates the
 * player save, measures offline seconds, advances the sign-in day and chains popups through
 * callbacks. The save goes back to PlayerPrefs on destroy, pause or focus loss, but only once the
 * "Guide" key exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void InterUpdateCoin();
public delegate void UpdateBuild(int BuildIndex);
public delegate void UpdateBufferSlider(int BuildIndex, float UseTime, float NeedTime);

public class GameManager : MonoBehaviour
{
	public static GameManager Self;
	/// <summary>
	/// 父节点
	/// </summary>
	[HideInInspector]
	public Transform UiRoot;
	[HideInInspector]
	public Transform PeopleCamTrans;
	/// <summary>
	/// 快速收款飞金币
	/// </summary>
	public InterUpdateCoin UpdateGold;
	public UpdateBuild UpdateBuildEarn;
	public UpdateBufferSlider UpdateBuffer;
	public UpdateBufferSlider UpdateKongtouBuf;
	public UpdateBufferSlider UpdateDoubleBuf;
	Vector3 defaultcampos;
	Vector3 defaultcameuler;
	public GameObject Bg;
	public bool SwitchTable;
	public bool SwitchMohu;
	public float XBigCoefficient = 1f;
	public float YBigCoefficient = 1f;
	public float ZBigCoefficient = 1f;

	public void Awake()
	{
		Self = this;
		Bg = transform.Find("floor").gameObject;
		ConfigManager.Init();
		UiRoot = transform.Find("Canvas");
		PeopleCamTrans = transform.Find("PeoCamera");
		// Kept so ResetCamPos can restore this exact pose later.
		defaultcampos = PeopleCamTrans.position;
		defaultcameuler = PeopleCamTrans.eulerAngles;
		float defaultwidth = 1080;
		float defaultheight = 1920;
		float screenx = Screen.width;
		float screeny = Screen.height;
		// On a 720-wide screen the factor is 720/1080 ≈ 0.667; Z uses the width ratio too, not the
		// height.
		XBigCoefficient = XBigCoefficient * (screenx / defaultwidth);
		YBigCoefficient = YBigCoefficient * (screeny / defaultheight);
		ZBigCoefficient = ZBigCoefficient * (screenx / defaultwidth);
	}

	public void Start()
	{
		UiLoading.Self.SetShow(null);
		StartCoroutine(StartLoad());
	}

	IEnumerator StartLoad()
	{
		// Waits one frame before loading configs.
		yield return 1;
		ConfigManager.InitCorResConfig();

		//初始化玩家配置
		if (PlayerPrefs.HasKey("PlayerConfig"))
		{
			string str = PlayerPrefs.GetString("PlayerConfig");
			PlayerConfig pconfig = new PlayerConfig();
			pconfig.Unserialized(str);
			ConfigManager.CurPlayerConfig = new UsePlayConfig();
			ConfigManager.CurPlayerConfig.Unserialized(pconfig);

		}
		else
		{
			//没有存档，表示第一次开始
			PlayerConfig pconfig = new PlayerConfig();
			pconfig.Day = 1;
			pconfig.LeaveCoinLv = 1;//默认一级
			pconfig.CaseIndex = 1;//默认开始为一级
			pconfig.LeaveTime = ConfigManager.GetTimeStamp(true).ToString();
			pconfig.CarIndex = -1;//默认无座驾
			pconfig.Coin = "0";
			pconfig.CarList = new List<UseCar>();
			pconfig.buildConfig = new List<CarQuantitativeItem>();
			pconfig.bufConfig = new BufConfig();
			pconfig.bufConfig.list = new List<BufItem>();
			ConfigManager.CurPlayerConfig = new UsePlayConfig();
			ConfigManager.CurPlayerConfig.Unserialized(pconfig);
		}

		//离线时长
		int offset = (int)ConfigManager.GetTimeStamp(true) - int.Parse(ConfigManager.CurPlayerConfig.LeaveTime);

		//登录处理
		if (!PlayerPrefs.HasKey("SignDay"))
		{
			//首次登录，此后SignDay永远不为空
			PlayerPrefs.SetInt("SignDay", 1);
		}
		else
		{
			int SignDay = PlayerPrefs.GetInt("SignDay");
			int HasSignDay = PlayerPrefs.GetInt("HasSignDay");
			// The day advances only when the current day's prize was already claimed and more than
			// 28800 s (8 hours) passed: with SignDay 3, HasSignDay 3 and offset 30000, SignDay
			// becomes 4, PlayCount is cleared and ramcarnub reset to 0.
			if (SignDay == HasSignDay)
			{
				//离线时长超过8小时,登录天数加1
				if (offset > 28800)
				{
					if (PlayerPrefs.HasKey("PlayCount"))
					{
						PlayerPrefs.DeleteKey("PlayCount");
					}
					PlayerPrefs.SetInt("ramcarnub", 0);
					PlayerPrefs.SetInt("SignDay", SignDay + 1);
				}
			}

		}

		UiGameBegin.Self.SetShow();

		//离线了
		if (offset != 0)
		{
			int SignDay = PlayerPrefs.GetInt("SignDay");
			int HasSignDay = PlayerPrefs.GetInt("HasSignDay");
			// An unclaimed day puts the prize popup first; its callback then starts AutoIE, the
			// turntable, and finally the offline reward.
			if (HasSignDay < SignDay)
			{
				UiGetPrize.Self.SetShow(() =>
				{
					AutoIE.Self.StartIe();
					UiTurnTable.Self.SetShow(() =>
					{
						UiOffline.Self.SetShow(ConfigManager.GetOfflineReward(offset), false);
					});
				});

			}
			else
			{
				AutoIE.Self.StartIe();
				UiTurnTable.Self.SetShow(() =>
				{
					UiOffline.Self.SetShow(ConfigManager.GetOfflineReward(offset), false);
				});
			}
		}
		else
		{
			//没有离线
			if (PlayerPrefs.HasKey("Guide"))
			{
				UiGetPrize.Self.SetShow(() =>
				{
					AutoIE.Self.StartIe();
				});
			}
			else
			{
				// Without the "Guide" key the guide is shown instead and AutoIE is not started
				// here.
				UiGuide.Self.SetShow(0);
			}
		}
		UiLoading.Self.Hide();
	}


	int index = 1;
	public void ResetCamPos()
	{
		PeopleCamTrans.position = defaultcampos;
		PeopleCamTrans.eulerAngles = defaultcameuler;
	}

	void OnGUI()
	{
	}

	public void SetNext(bool neednext)
	{
		if (neednext)
		{
			// CaseIndex rises by one only when neednext is true.
			ConfigManager.CurPlayerConfig.CaseIndex++;
		}
	}

	public void SavePlayerConfig()
	{
		// Nothing is saved before the "Guide" key exists, so progress before then is not
		// persisted.
		if (PlayerPrefs.HasKey("Guide"))
		{
			//保存存档
			PlayerConfig save = new PlayerConfig();
			if (ConfigManager.CurPlayerConfig != null)
			{
				save = ConfigManager.CurPlayerConfig.Serialized();
				// Stamping the leave time here is what the next launch subtracts to get the
				// offline duration.
				save.LeaveTime = ConfigManager.GetTimeStamp(true).ToString();

				PlayerPrefs.SetString("PlayerConfig", save.Serialized().ToString());
			}
		}
	}

	public void OnDestroy()
	{
		SavePlayerConfig();
	}

	/// <summary>
	/// Pausing and losing focus both save, so one app switch can write the save twice.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SavePlayerConfig();
		}
	}

	public void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			SavePlayerConfig();
		}
	}

}
