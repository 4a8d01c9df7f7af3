using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The computer's cars of a race: three of them, placed at the start beside the player's car,
/// each driving the placed track at its own pace.
/// </summary>
public class AiManager : MonoBehaviour
{
    private static AiManager self;

    public static AiManager Self
    {
        get
        {
            if (self == null)
            {
                var go = new GameObject();
                go.name = "AiManager";
                self = go.AddComponent<AiManager>();
            }

            return self;
        }
    }

    public List<AiCar> AiCarList = new List<AiCar>();

    /// <summary>
    /// Start places beside the player's car, who starts at (0, 0, 0.86).
    /// </summary>
    readonly float[] StartX = new float[] { -1.2f, 1.2f, -2.4f };

    /// <summary>
    /// Replaces the AI cars with three new ones, each with a different random name that is not the
    /// player's and the model of a random car, standing still at the start.
    /// </summary>
    public void LoadAiCase()
    {
        for (int i = 0; i < AiCarList.Count; i++)
        {
            Destroy(AiCarList[i].gameObject);
        }
        AiCarList.Clear();

        List<string> names = new List<string>();
        foreach (AiName item in ConfigManager.CurAiConfig.list)
        {
            if (item.name != ConfigManager.CurPlayerConfig.Name)
            {
                names.Add(item.name);
            }
        }
        List<CarItemConfig> cars = new List<CarItemConfig>(ConfigManager.ClientCarConfig.Values);

        for (int i = 0; i < StartX.Length; i++)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>("EditModel/AiCar"));
            obj.transform.SetParent(transform);
            obj.transform.position = new Vector3(StartX[i], 0, 0.86f);
            obj.transform.eulerAngles = Vector3.zero;

            AiCar car = obj.GetComponent<AiCar>();
            int index = Random.Range(0, names.Count);
            car.AiName = names[index];
            names.RemoveAt(index);
            car.SetModelCar(cars[Random.Range(0, cars.Count)].carid);

            Transform label = obj.transform.Find("NameCanvas");
            label.GetComponent<NameCanvasMono>();
            label.Find("Text").GetComponent<Text>().text = car.AiName;
            AiCarList.Add(car);
        }
    }

    /// <summary>
    /// The start: the AI cars set off and the player's car is let go.
    /// </summary>
    public void SetAiStartAni()
    {
        List<Transform> track = MapManager.Self.GetBuildList();
        for (int i = 0; i < AiCarList.Count; i++)
        {
            AiCarList[i].StartRun(track);
        }
        PeopleController.Self.StartGame();
    }

    public void StopAiRun()
    {
        for (int i = 0; i < AiCarList.Count; i++)
        {
            AiCarList[i].IsRun = false;
        }
    }
}

/// <summary>
/// One AI car. It drives from piece to piece of the track; CurNub grows with the share of the
/// track covered and reaches MapManager's MainMapNub at the last piece, the finish, which adds
/// its points and where the car stops.
/// </summary>
public class AiCar : MonoBehaviour
{
    public string AiName;
    public int CurNub;
    public int CoinNub;
    public bool IsRun;
    private float Speed;
    private List<Transform> Track = new List<Transform>();
    private int TargetIndex;

    public void SetModelCar(int carid)
    {
        var obj = Instantiate(Resources.Load<GameObject>("CarModel/Model" + carid));
        obj.transform.SetParent(transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }

    public void StartRun(List<Transform> track)
    {
        Track = track;
        TargetIndex = 1;
        CurNub = 0;
        CoinNub = 0;
        // Units per second, about the pace of the player's car on a straight.
        Speed = Random.Range(1.0f, 1.6f);
        IsRun = Track.Count > 1;
    }

    void FixedUpdate()
    {
        if (!IsRun)
        {
            return;
        }
        Vector3 target = Track[TargetIndex].position;
        Vector3 dir = target - transform.position;
        float step = Speed * Time.deltaTime;
        if (dir.magnitude > step)
        {
            transform.LookAt(target);
            transform.position += dir.normalized * step;
            return;
        }
        transform.position = target;
        CurNub = MapManager.Self.MainMapNub * TargetIndex / (Track.Count - 1);
        TargetIndex++;
        if (TargetIndex >= Track.Count)
        {
            // The finish scores as it does for the player's car: each later finisher 10 fewer.
            CurNub += PeopleController.Self.CollisionListDic["End"];
            PeopleController.Self.CollisionListDic["End"] -= 10;
            UiEnding.Self.CurName.Add(AiName);
            IsRun = false;
        }
        UiGame.Self.SetScheduleRanking();
    }
}
