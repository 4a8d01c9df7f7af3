/*
 * Drives the player's car in a drift-racing level. A lazily created singleton is configured from
 * ConfigManager for the current case and car, then moved each physics step in FixedUpdate. While
 * the primary mouse button is held inside a curve, the car orbits the curve's Center child and its
 * turn rate and model yaw build up. On release it drives straight along its forward axis, tweens
 * back to CurTrueOrientation, and gets a decaying boost if the hold lasted over 0.3 s. Triggers
 * handle curve entry and exit, coins, boost pads and the finish, and collision exits add progress
 * points to CurNub. Expected call order: InitProperty, StartBeginAni, StartGame, then StopGame.
 */
using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PeopleController : MonoBehaviour
{
    private static PeopleController self;
    /// <summary>
    /// Creates the car from the "EditModel/Car" prefab on first access. The prefab must carry this
    /// component, or self stays null and every access instantiates another copy.
    /// </summary>
    public static PeopleController Self {
        get {
            if (null == self)
            {
                GameObject car = GameObject.Instantiate(Resources.Load("EditModel/Car")) as GameObject;
                self = car.GetComponent<PeopleController>();
            }
            return self;
        }
    }
    /// <summary>
    /// True from entering a curve's "In" trigger until SplitAndReset runs. FixedUpdate orbits
    /// Center only while this is set.
    /// </summary>
    bool InCurve = false;
    Transform Center = null;
    /// <summary>
    /// Target heading in degrees, accumulated from curve names and kept within (-360, 360) by the
    /// modulo in OnTriggerEnter.
    /// </summary>
    int CurTrueOrientation = 0;
    /// <summary>
    /// Current per-step orbit angle in degrees. Its sign gives the turn direction and its size
    /// grows during a hold.
    /// </summary>
    float AfterSpeed;
    /// <summary>
    /// Base orbit angle per step. Its sign is flipped to match the last turn: positive for right
    /// turns, negative for left.
    /// </summary>
    float DefaultSpeed;
    /// <summary>
    /// Straight-line speed in units per second, used by GoLine and as the size of each boost.
    /// </summary>
    private float LineSpeed;
    /// <summary>
    /// Car position at the last camera update. CameraFollow moves the camera by the difference from
    /// this.
    /// </summary>
    Vector3 LastPeoVct = new Vector3();
    float RotatingAnimationTime;
    List<Vector3> poslist = new List<Vector3>();
    bool BeginGame = false;
    Rigidbody CurRigBody = null;
    /// <summary>
    /// Set while the car is orbiting. After release it tells FixedUpdate that a heading settle is
    /// still owed.
    /// </summary>
    private bool BeginAround;
    /// <summary>
    /// Guards the settle tweens so they are started once per release rather than on every physics
    /// step.
    /// </summary>
    private bool Resetting;
    float AroundAddSpeed;
    float CumulativeSpeed = 0;
    float TargetCumulativeSpeed = 1.5f;
    float RotationAngle = 20f;
    float TargetCumulativeOffsetAngle = 80f;
    float CumulativeOffsetAngle = 0;
    public string Name = "God";
    public int EndNub = 10;
    /// <summary>
    /// Direction of the last curve entered: 0 before any curve, 1 for left ("L#"), 2 for right
    /// ("R#").
    /// </summary>
    int Round = 0;
    Transform CarModel;
    public float AddLineSpeed = 0;
    ParticleSystem SpeedUpPar,WheelSpeedPar,WheelLinePar;
    public Dictionary<string, int> CollisionListDic;
    public string[] CollisionList;
    public int CurNub = 0;
    public int CoinNub = 0;
    public bool PlayEnding = false;
    public ParticleSystem parend1,parend2;
    bool ResetModelEuler = false;
    public void Awake()
    {
        CurRigBody = transform.GetComponent<Rigidbody>();
        var a = new GameObject();
        a.transform.parent = transform;
        // Order matters: Awake fills CollisionListDic by index, so reordering this array changes
        // which name gets which score.
        CollisionList =
            new string[] { "Terrain-ao", "FangKuai", "Terrain-aotu",
                "Terrain-banyuetai","Terrain-tu","Terrain-quanyuetai",
                "L#90","L#180","L#270","L#360",
                "R#90","R#180","R#270","R#360",
                "End"
            };
        // Progress points per collider name, added to CurNub on collision exit. Curve pieces score
        // by angle: 90→2, 180→4, 270→6, 360→8. InitPeople resets "End" to 100 on every start.
        CollisionListDic = new Dictionary<string, int>();
        CollisionListDic.Add(CollisionList[0], 2);
        CollisionListDic.Add(CollisionList[1], 1);
        CollisionListDic.Add(CollisionList[2], 1);
        CollisionListDic.Add(CollisionList[3], 2);
        CollisionListDic.Add(CollisionList[4], 2);
        CollisionListDic.Add(CollisionList[5], 2);
        CollisionListDic.Add(CollisionList[6], 2);
        CollisionListDic.Add(CollisionList[7], 4);
        CollisionListDic.Add(CollisionList[8], 6);
        CollisionListDic.Add(CollisionList[9], 8);
        CollisionListDic.Add(CollisionList[10], 2);
        CollisionListDic.Add(CollisionList[11], 4);
        CollisionListDic.Add(CollisionList[12], 6);
        CollisionListDic.Add(CollisionList[13], 8);
        CollisionListDic.Add(CollisionList[14], 10);

    }
    /// <summary>
    /// Hides the car and puts car, heading and camera at their start values. LastPeoVct is captured
    /// here, so the first CameraFollow moves the camera only by how far the car has moved since
    /// this call.
    /// </summary>
    public void InitProperty()
    {
        gameObject.SetActive(false);
        Name = ConfigManager.CurPlayerConfig.Name;
        CumulativeSpeed = 0;
        CumulativeOffsetAngle = 0;
        transform.eulerAngles = Vector3.zero;
        transform.localPosition = new Vector3(0, 0, 0.86f);
        GameManager.Self.PeopleCamTrans.position = new Vector3(0, 3f, -0.21f);
        LastPeoVct = transform.position;
        SetCasePropertyInit(ConfigManager.CurPlayerConfig.CaseIndex, ConfigManager.CurPlayerConfig.CarIndex);
    }
    /// <summary>
    /// Replaces the visible model with the "CarModel/Model{carindex}" prefab, parented at the car's
    /// origin. Ids 23 to 26 are scaled 2.0 and every other id 1.2.
    /// </summary>
    public void SetModelCar(int carindex)
    {
        if (null != CarModel)
        {
            Destroy(CarModel.gameObject);
            CarModel = null;
        }
         var obj =  GameObject.Instantiate(Resources.Load<GameObject>("CarModel/Model" + carindex));
        obj.transform.SetParent(transform);
        CarModel = obj.transform;
        if (carindex == 23 || carindex == 24 || carindex == 25 || carindex == 26)
        {
            obj.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        }
        else
        {
            obj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        obj.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Starts 2 units behind the start line, resets race state, then tweens forward to local z 0.86
    /// over 2 s.
    /// </summary>
    public void StartBeginAni()
    {
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z - 2);
        InitPeople();
        transform.DOLocalMoveZ(0.86f, 2f);
        // Runs on SoundHelper's component, so this component's StopAllCoroutines in the "In"
        // trigger branch does not cancel it.
        SoundHelper.Self.StartCoroutine(SetAiBegin());
    }
    IEnumerator SetAiBegin()
    {
        // Waits the same 2 s as the entry tween before playing the start sound and starting the
        // AI.
        yield return new WaitForSeconds(2.0f);
        SoundHelper.Self.PlaySound("start", 2, 1f);
        AiManager.Self.SetAiStartAni();
    }
    /// <summary>
    /// Makes FixedUpdate return early and freezes the body by making it kinematic without gravity.
    /// All three particle effects are hidden.
    /// </summary>
    public void StopGame()
    {
        BeginGame = false;
        InCurve = false;
        CurRigBody.isKinematic = true;
        CurRigBody.useGravity = false;
        if (null != WheelSpeedPar)
        {
            WheelSpeedPar.gameObject.SetActive(false);
        }
        if (null != WheelLinePar)
        {
            WheelLinePar.gameObject.SetActive(false);
        }
        if (null != SpeedUpPar)
        {
            SpeedUpPar.gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// Hands the car to physics and FixedUpdate. parSwitch is cleared so the finish particles play
    /// on this run.
    /// </summary>
    public void StartGame()
    {
        BeginGame = true;
        parSwitch = false;
        CurRigBody.useGravity = true;
        CurRigBody.isKinematic = false;
    }
    /// <summary>
    /// Clears per-run state and kills any in-flight settle tweens. "End" is restored to 100 because
    /// every pass through the finish trigger lowers it by 10.
    /// </summary>
    public void InitPeople()
    {
        Resetting = false;
        this.ResetModelEuler = false;
        CollisionListDic["End"] = 100;
        PlayEnding = false;
        Center = null;
        InCurve = false;
        CurTrueOrientation = 0;
        CumulativeSpeed = 0;
        CurNub = 0;
        CoinNub = 0;
        BeginAround = false;
        AddLineSpeed = 0;
        movetime = 0f;
        curwheelnub = 0;
        resettween1.Kill();
        resettween2.Kill();
        resettween3.Kill();
        Resetting = false;
        ResetModelEuler = false;
        if (null != WheelSpeedPar)
        {
            WheelSpeedPar.gameObject.SetActive(false);
        }
        if (null != WheelLinePar)
        {
            WheelLinePar.gameObject.SetActive(false);
        }
        if (null != SpeedUpPar)
        {
            SpeedUpPar.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Type 1 is the speed-up trail; types 2 and 3 are drift effects that exclude each other, since
    /// enabling one hides the other. Each effect is instantiated and parented on first use. Any
    /// other type does nothing.
    /// </summary>
    public void SetPar(int type)
    {

        if (type == 1)
        {
            if (SpeedUpPar == null)
            {
                SpeedUpPar = (GameObject.Instantiate(Resources.Load("Particle/Prefabs/SpeedUp")) as GameObject).GetComponent<ParticleSystem>();
                SpeedUpPar.transform.parent = transform;
                SpeedUpPar.transform.localPosition = new Vector3(0, 0, -0.1f);
                SpeedUpPar.transform.localScale = new Vector3(0.18f, 0.5f, 1);

                SpeedUpPar.gameObject.SetActive(true);
            }

            // The trail is only restarted when idle, turned to face backwards (yaw + 180) relative
            // to the car's current heading.
            if (!SpeedUpPar.isPlaying)
            {
                SpeedUpPar.gameObject.SetActive(true);
                SpeedUpPar.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
                SpeedUpPar.Play();
            }
        }
        else if (type == 2)
        {
            if (null == WheelSpeedPar)
            {
                WheelSpeedPar = (GameObject.Instantiate(Resources.Load("Particle/Prefabs/Dritf1")) as GameObject).GetComponent<ParticleSystem>();
                WheelSpeedPar.transform.parent = transform;
                WheelSpeedPar.transform.localPosition = new Vector3(0, 0, 0);
                WheelSpeedPar.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                WheelSpeedPar.gameObject.SetActive(true);
            }

            if (WheelLinePar != null)
            {
                WheelLinePar.gameObject.SetActive(false);
            }
         
        }
        else if (type == 3 )
        {
            if (WheelLinePar == null)
            {
                WheelLinePar = (GameObject.Instantiate(Resources.Load("Particle/Prefabs/Dritf0")) as GameObject).GetComponent<ParticleSystem>();
                WheelLinePar.transform.parent = transform;
                WheelLinePar.transform.localPosition = new Vector3(0, 0, 0);
                WheelLinePar.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                WheelLinePar.gameObject.SetActive(true);
            }

            if (WheelSpeedPar != null)
            {
                WheelSpeedPar.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Looks up the map entry whose id equals CaseIndex and the car's stats, then derives the
    /// motion values. If no entry matches, item stays null and reading sp_down throws.
    /// </summary>
    public void SetCasePropertyInit(int CaseIndex, int CarIndex)
    {
         Name = ConfigManager.CurPlayerConfig.Name;
        MapPropertyItem item = null;
        for (int a = 0; a < ConfigManager.ClientCorresResList.list.Length; a++)
        {
            if (ConfigManager.ClientCorresResList.list[a].id == CaseIndex)
            {
                item = ConfigManager.ClientCorresResList.list[a];
                break;
            }
        }
        CarItemConfig CarInfo = ConfigManager.ClientCarConfig[CarIndex];
        UseCar usecar = null;
        if (ConfigManager.CurPlayerConfig.CarList.ContainsKey(CarIndex))
        {
            usecar = ConfigManager.CurPlayerConfig.CarList[CarIndex];
        }
        SetModelCar(CarInfo.carid);
        // Example: speed 300 and sp_down 100 give LineSpeed 1.0 units/s. wdspeed 150 then gives
        // DefaultSpeed 1.5° per physics step, and wdspeedup 10 gives AroundAddSpeed 0.15.
        LineSpeed = (CarInfo.speed - item.sp_down) / 200.0f;
        DefaultSpeed = LineSpeed * (CarInfo.wdspeed / 100.0f);
        AfterSpeed = DefaultSpeed;
        RotatingAnimationTime = CarInfo.huizheng / 100.0f;
        RotatingAnimationTime = 0.5f;
        AroundAddSpeed = DefaultSpeed * (CarInfo.wdspeedup / 100.0f);
        RotationAngle = CarInfo.pianyi;
        // Caps how much AroundAddSpeed FixedUpdate may add per curve. For example, upper 150 gives
        // 1.5.
        TargetCumulativeSpeed = CarInfo.upper / 100.0f;
        TargetCumulativeOffsetAngle = CarInfo.pianyisx;
    }
    /// <summary>
    /// Last object whose collision ended, so the same piece is not scored twice in a row.
    /// </summary>
    GameObject LastObj = null;
    public bool parSwitch = false;
    /// <summary>
    /// Scores track pieces as the car leaves them. Nothing is scored once PlayEnding is set, and
    /// "End" is skipped here because the trigger branch scores it. LastObj is updated even for
    /// unlisted objects, so touching something else and returning to a piece scores it again.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        var name = collision.transform.name;

        if (LastObj == collision.gameObject)
        {
            return;
        }
        LastObj = collision.gameObject;
        if (CollisionListDic.ContainsKey(name))
        {
            if (PlayEnding)
            {
                return;
            }

            if (name != "End")
            {
            CurNub += CollisionListDic[name];
            UiGame.Self.SetScheduleRanking();
            }          
        }
    }
    int curwheelnub = 0;
    /// <summary>
    /// Branches on substrings of the trigger's name, checked in this order, so a name containing
    /// "In" is handled as a curve entry first.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        var name = collider.name;

        if (name.Contains("In"))
        {
            // Entering a new curve cancels any unfinished settle from the previous one and snaps
            // body and model to the old heading before the new turn is added. StopAllCoroutines
            // also stops a waiting ResetInCurSwitch, which is why BeginIe is cleared by hand
            // below.
            resettween1.Kill();
            resettween2.Kill();
            resettween3.Kill();
            Resetting = false;
            ResetModelEuler = false;
            StopAllCoroutines();
            transform.eulerAngles = new Vector3(0,CurTrueOrientation,0);
            this.CarModel.eulerAngles = new Vector3(0, CurTrueOrientation, 0);
            BeginAround = false;
            BeginIe = false;
            CumulativeSpeed = 0f;
            CumulativeOffsetAngle = 0;
            InCurve = true;
            var parent = collider.transform.parent;
            Center = parent.Find("Center");
            // The parent's name must be "<L|R>#<degrees>", for example "R#90"; otherwise int.Parse
            // throws. Its "Center" child is the orbit pivot.
            var namestr = parent.name.Split('#');
            curwheelnub = int.Parse(namestr[1]);
            if (namestr[0] == "R")
            {//右转
                Round = 2;
                // Example: heading 270 plus R#180 gives 450, and 450 % 360 gives 90. Going left
                // from 0 by 450 gives -450, which becomes -90.
                CurTrueOrientation += int.Parse(namestr[1]);
                if (CurTrueOrientation > 0)
                    CurTrueOrientation = CurTrueOrientation % 360;
                else
                    CurTrueOrientation = Mathf.Abs(CurTrueOrientation) % 360 * -1;
                // A positive angle about +Y turns the car rightward, so right turns need a
                // positive DefaultSpeed.
                if (DefaultSpeed < 0)
                {
                    DefaultSpeed = -DefaultSpeed;
                }
            }
            else
            {

                Round = 1;
                CurTrueOrientation -= int.Parse(namestr[1]);
                if (CurTrueOrientation > 0)
                    CurTrueOrientation = CurTrueOrientation % 360;
                else
                    CurTrueOrientation = Mathf.Abs(CurTrueOrientation) % 360 * -1;
                if (DefaultSpeed > 0)
                {
                    DefaultSpeed = -DefaultSpeed;
                }
            }

            AfterSpeed = DefaultSpeed;
        }
        else if (name.Contains("Out"))
        {
            // Without a hold the car leaves the curve at once. During a hold, leaving waits for
            // release, and BeginIe keeps repeated taps from queuing more than one waiter.
            OutLine = true;
            if (!Input.GetMouseButton(0))
            {
                SplitAndReset(name);
            }
            else
            {
                if (!BeginIe)
                {//处理用户快速点击
                    StartCoroutine(ResetInCurSwitch(() =>
                    {
                        SplitAndReset(name);
                    }));
                }
            }
        }
        else if (name.Contains("End"))
        {
            // The collider must be named exactly "End", since it is used as a dictionary key. The
            // first pass adds 100 and lowers the entry to 90.
            CurNub += CollisionListDic[name];
            CollisionListDic[name] -= 10;
            UiGame.Self.SetScheduleRanking();
            StartCoroutine(StopAni());
            SoundHelper.Self.PlaySound("endwin", 1, 1f);
            PlayEnding = true;
            // Appends this car's name to the finish list kept by UiEnding.
            UiEnding.Self.CurName.Add(Name);
            if (!parSwitch) {

                var par = (GameObject.Instantiate(Resources.Load("Particle/Prefabs/StarParticle")) as GameObject).GetComponent<ParticleSystem>();
                par.transform.parent = collider.transform;
                par.transform.localPosition = Vector3.zero;
                par.transform.localScale = Vector3.one;
                par.Play();

                var par2 = (GameObject.Instantiate(Resources.Load("Particle/Prefabs/Light")) as GameObject).GetComponent<ParticleSystem>();
                par2.transform.parent = collider.transform;
                par2.transform.localPosition = Vector3.zero;
                par2.transform.localScale = Vector3.one;
                par2.Play();
            }
            // After StartNubIe(4, …) finishes, stops sounds, physics and AI. It shows UiEnding
            // when GetCurIndex() is below 2 and UiEndLose otherwise, then orbits the camera.
            UiGame.Self.StartNubIe(4, () =>
            {
                SoundHelper.Self.StopAllCoroutines();
                StopGame();
                AiManager.Self.StopAiRun();
                SdkManager.Self.DotCallAndroid(1, ConfigManager.CurPlayerConfig.CaseIndex, 1, 2);
                if (UiGame.Self.GetCurIndex() < 2)
                {
                    UiEnding.Self.SetShow();
                }
                else
                {
                    UiEndLose.Self.SetShow();
                }
                StartCoroutine(StopCamAni());
            });
        }
        else if (name.Contains("Coin"))
        {
            SoundHelper.Self.PlaySound("getcoin", 2, 1f);
            // The coin spins once over 0.7 s while three chained moves lift it 0.8, 0.25 and 3.0
            // units over 0.3, 0.2 and 0.2 s, and then it is hidden.
            collider.transform.DORotate(new Vector3(0, 360, 0), 0.7f, RotateMode.FastBeyond360);
            collider.transform.DOMoveY(collider.transform.position.y + 0.8f, 0.3f).onComplete = () =>
            {
                collider.transform.DOMoveY(collider.transform.position.y + 0.25f, 0.2f).onComplete = () =>
                {
                    collider.transform.DOMoveY(collider.transform.position.y + 3.0f, 0.2f).onComplete = () =>
                    {
                        collider.gameObject.SetActive(false);
                    };
                };
            };
            CoinNub += 1;
        }else if (name.Contains("JiaSu"))
        {
            SoundHelper.Self.PlaySound("speedup", 2, 1f);
            // The boost equals LineSpeed, doubling straight speed until FixedUpdate decays it by
            // 5% of LineSpeed per step.
            AddLineSpeed = LineSpeed;
        }

    }
    /// <summary>
    /// Orbits the camera around the car at 100° per second for about 2 s while facing it and moving
    /// it 0.7 units per second along its view direction.
    /// </summary>
    IEnumerator StopCamAni()
    {
        float time = 0;
        while (time < 2)
        {
            GameManager.Self.PeopleCamTrans.RotateAround(transform.position, Vector3.up, Time.deltaTime * 100);
            GameManager.Self.PeopleCamTrans.LookAt(transform.position);
            var dir = GameManager.Self.PeopleCamTrans.forward;
            GameManager.Self.PeopleCamTrans.position += dir * Time.deltaTime * 0.7f;
            time+=Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
    /// <summary>
    /// Spins the model 15 times by 5° (75° in all) at 0.05 s intervals, then calls StopGame.
    /// </summary>
    IEnumerator StopAni()
    {
        CurRigBody.isKinematic = false;
        LineSpeed = 0.7f;

        int nub = 0;
        while (nub < 15)
        {
            CarModel.eulerAngles = new Vector3(CarModel.eulerAngles.x, CarModel.eulerAngles.y + 5, CarModel.eulerAngles.z);
            nub++;
            yield return new WaitForSeconds(0.05f);
        }
        StopGame();
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Ends the curve. FixedUpdate then sees !InCurve with BeginAround still set and starts the
    /// heading settle.
    /// </summary>
    public void SplitAndReset(string name)
    {
        InCurve = false;
        Center = null;

    }

    bool BeginIe = false;
    bool OutLine = false;
    /// <summary>
    /// Polls once per frame until the button is released, then runs action. BeginIe is only cleared
    /// if the coroutine finishes.
    /// </summary>
    public IEnumerator ResetInCurSwitch(Action action)
    {
        BeginIe = true;
        while (Input.GetMouseButton(0))
        {
            yield return 1;
        }
        action();
        BeginIe = false;

    }
    /// <summary>
    /// Moves the camera to the car's "PeoCameraPos" child over one frame's duration and copies that
    /// child's rotation.
    /// </summary>
    public void UpdateCamRotate()
    {
        var camposi = transform.Find("PeoCameraPos");
        GameManager.Self.PeopleCamTrans.DOMove(camposi.position, Time.deltaTime);
        GameManager.Self.PeopleCamTrans.eulerAngles = camposi.eulerAngles;
    }
    /// <summary>
    /// Keeps up to 50 recent positions, newest first at index 0, each lifted 0.05 above the car.
    /// </summary>
    private void UpdateLine()
    {
        if (poslist.Count >= 50)
        {
            poslist.RemoveAt(poslist.Count - 1);
        }
        poslist.Insert(0, new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z));
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step. Example: LineSpeed 1.0 with a full
    /// boost of 1.0 moves 2 units per second.
    /// </summary>
    void GoLine()
    {
        var dir = transform.forward;
        transform.position += dir * Time.deltaTime * (LineSpeed + AddLineSpeed);
    }
    /// <summary>
    /// Shifts the camera by the car's movement only, so its offset stays the same but it does not
    /// rotate with the car.
    /// </summary>
    void CameraFollow()
    {

        float offsetX = transform.position.x - LastPeoVct.x;
        float offsetY = transform.position.y - LastPeoVct.y;
        float offsetZ = transform.position.z - LastPeoVct.z;

        GameManager.Self.PeopleCamTrans.position = new Vector3(GameManager.Self.PeopleCamTrans.position.x + offsetX, GameManager.Self.PeopleCamTrans.position.y + offsetY, GameManager.Self.PeopleCamTrans.position.z + offsetZ);
        LastPeoVct = transform.position;
    }
    float movetime = 0f;
    /// <summary>
    /// Each physics step checks the fall-out loss, then either holds (straight or orbiting) or
    /// releases (boost decay, particles, heading settle). The camera follows at the end.
    /// </summary>
    void FixedUpdate()
    {
        if (!BeginGame)
        {
            return;
        }
        // Dropping below y = -3 loses the run. Returning here stops all further movement.
        if (transform.position.y < -3)
        {
            StopGame();
            SoundHelper.Self.PlaySound("endlose", 2, 1f);
            UiEndLose.Self.SetShow();
            SdkManager.Self.DotCallAndroid(1, ConfigManager.CurPlayerConfig.CaseIndex, 2, 2);
            return;
        }
      
        if (Input.GetMouseButton(0))
        {
            // A hold outside a curve keeps driving straight. The turn sign is realigned to the
            // last curve, and any boost and hold time are discarded, so releasing later gives no
            // boost.
            if (!InCurve)
            {
                if (Round == 2)
                {
                    if (DefaultSpeed < 0)
                    {
                        DefaultSpeed = -DefaultSpeed;
                    }
                }
                else if (Round == 1)
                {
                    if (DefaultSpeed > 0)
                    {
                        DefaultSpeed = -DefaultSpeed;
                    }
                }
                AfterSpeed = DefaultSpeed;
                AddLineSpeed = 0;
                movetime = 0;
                GoLine();
                CameraFollow();
                return;
            }
            else
            {
                // Plays one screech at the start of each hold. Random.Range with ints excludes the
                // maximum: 90° picks 1–2, 180° and 270° pick 1–4, and 360° picks 3–4.
                if (movetime == 0 )
                {
                    if (curwheelnub==90)
                    {
                        var index = UnityEngine.Random.Range(1, 3);
                        SoundHelper.Self.PlaySound("TireScreech-" + index, 3, 1f);    
                    }
                    else if (curwheelnub == 180)
                    {
                        var index = UnityEngine.Random.Range(1, 5);
                        SoundHelper.Self.PlaySound("TireScreech-" + index, 3, 1f);
                    }
                    else if (curwheelnub == 270)
                    {
                        var index = UnityEngine.Random.Range(1, 5);
                        SoundHelper.Self.PlaySound("TireScreech-" + index, 3, 1f);
                    }else if (curwheelnub == 360)
                    {
                        var index = UnityEngine.Random.Range(3, 5);
                        SoundHelper.Self.PlaySound("TireScreech-" + index, 3, 1f);
                    }
                }
                movetime += Time.deltaTime;
              
                Vector3 worlddir = transform.forward;
                SetPar(2);
                BeginAround = true;
                var AroundSpeed = AfterSpeed;
                var AroundAdd = AroundAddSpeed;
                var dis = Vector3.Distance(transform.position, Center.transform.position);
                // Distance bands: 1.1–1.5 leaves speed unchanged and 1.6 or more scales it by 0.8.
                // Anything else (1.1 or less, or 1.5–1.6) scales it by 1.1. Example: AfterSpeed
                // 1.5 at distance 1.7 orbits 1.2° this step.
                if (dis < 1.5f && dis > 1.1f)
                {
                    AroundSpeed *= 1f;
                    AroundAdd *= 1f;
                }
                else if (dis >= 1.6f)
                {
                    AroundSpeed *= 0.8f;
                    AroundAdd *= 0.8f;
                }
                else
                {
                    AroundSpeed *= 1.1f;
                    AroundAdd *= 1.1f;
                }
                // The angle is applied per physics step, so the turn rate follows the fixed
                // timestep. Only the axis direction matters, not its length.
                transform.RotateAround(Center.position, new Vector3(0, 10, 0), AroundSpeed);
                // Normalized radius × up gives a unit tangent. The "Head" child is placed one unit
                // along it, with the sign chosen per turn direction, and LookAt keeps the nose
                // along the circle.
                var p = Vector3.Cross((Vector3.Normalize(transform.position - Center.position)), new Vector3(0, 1, 0));
                var Head = transform.Find("Head");
                if (Round == 1)
                {
                    Head.position = transform.position + p;
                }
                else
                {
                    Head.position = transform.position - p;
                }
                transform.LookAt(Head);
                // Example: RotationAngle 20 and target 80 give yaw steps at 0, 20, 40, 60 and 80,
                // so the model turns 100° over 5 steps. ResetModelEuler marks that the model needs
                // settling back on release.
                if (CumulativeOffsetAngle <= TargetCumulativeOffsetAngle)
                {
                    ResetModelEuler = true;
                    if (Round == 1)
                    {
                        CarModel.eulerAngles = new Vector3(CarModel.eulerAngles.x, CarModel.eulerAngles.y - RotationAngle, CarModel.eulerAngles.z);
                    }
                    else
                    {
                        CarModel.eulerAngles = new Vector3(CarModel.eulerAngles.x, CarModel.eulerAngles.y + RotationAngle, CarModel.eulerAngles.z);
                    }
                    CumulativeOffsetAngle += Math.Abs(RotationAngle);
                }
               
                // CumulativeSpeed counts the unscaled AroundAddSpeed, so 0.15 with a target of 1.5
                // allows about 10 steps. Left turns subtract because their speed is negative, so
                // the size grows either way.
                if (CumulativeSpeed < TargetCumulativeSpeed)
                {
                    if (Round == 1)
                    {
                        AfterSpeed -= AroundAdd;
                    }
                    else
                    {
                        AfterSpeed += AroundAdd;
                    }
                    CumulativeSpeed += Math.Abs(AroundAddSpeed);
                }
            }
        }
        else
        {
       
            // A hold longer than 0.3 s earns a boost of LineSpeed that loses 5% of LineSpeed per
            // step, about 20 steps in all. movetime stays above zero until the boost runs out.
            if (movetime > 0.3f)
            {
                SetPar(1);
                if (AddLineSpeed == 0)
                {
                    AddLineSpeed = LineSpeed;
                    SoundHelper.Self.PlaySound("speedup", 2, 1f);
                    SoundHelper.Self.StopOtherSound();
                }
                AddLineSpeed -= LineSpeed * 0.05f;
                if (AddLineSpeed <= 0)
                {
                    movetime = 0;
                    AddLineSpeed = 0;
                }
            }
            else
            {
                SoundHelper.Self.StopOtherSound();
                movetime = 0;
            }
            // Decays a boost that is running while movetime is zero, such as one from a "JiaSu"
            // pad.
            if (movetime == 0 && AddLineSpeed != 0)
            {
                SetPar(1);
                AddLineSpeed -= LineSpeed * 0.05f;
                if (AddLineSpeed <= 0)
                {
                    AddLineSpeed = 0;
                }
            }

            // On release, swaps the drift effect for the other one.
            if (null != WheelSpeedPar)
            {
                WheelSpeedPar.gameObject.SetActive(false);
                SetPar(3);
            }
            // Releasing inside a curve drives straight, so the car can leave the curve's path.
            if (InCurve)
            {
                GoLine();
            }
            else if (BeginAround)
            {
                // Starts the settle once per release and keeps moving straight while the tweens
                // run.
                if (!Resetting)
                {
                    Resetting = true;
                    int nub = 0;
                    // The first tween stops 10° short of the target heading in the direction of the
                    // last turn (right turns raise it), and the 0.15 s second tween finishes the
                    // turn. This gives a two-stage settle.
                    if (Round == 2)
                    {
                        nub = CurTrueOrientation - 10;
                    }
                    else
                    {
                        nub = CurTrueOrientation + 10;
                    }
                    resettween1 = transform.DORotate(new Vector3(0, nub, 0), this.RotatingAnimationTime - 0.15f).OnComplete(() =>
                    {
                        resettween2 = transform.DORotate(new Vector3(0, CurTrueOrientation, 0), 0.15f).OnComplete(() =>
                        {
                            // Resetting is cleared 0.1 s after the settle, so FixedUpdate does not
                            // start a second set of tweens meanwhile.
                            StartCoroutine(ResetSwitch());
                            BeginAround = false;
                        });
                    });

                    // The model settles through the same intermediate yaw. AfterSpeed returns to
                    // DefaultSpeed, dropping the acceleration built up in this curve.
                    if (ResetModelEuler)
                    {
                        ResetModelEuler = false;
                       resettween3 = CarModel.transform.DORotate(new Vector3(0, nub, 0), this.RotatingAnimationTime - 0.15f).OnComplete(() =>
                          {
                              CarModel.DORotate(new Vector3(0, CurTrueOrientation, 0), 0.15f);
                          });
                        AfterSpeed = DefaultSpeed;
                    }
                    GoLine();
                }
                else
                {
                    GoLine();
                }
            }
            else
            {
                GoLine();
            }
        }
        // Runs for every path except the straight hold, which already followed the camera and
        // returned.
        CameraFollow();
    }

    /// <summary>
    /// Kept so a new curve or InitPeople can kill a settle still in progress.
    /// </summary>
    Tween resettween1,resettween2,resettween3;
    IEnumerator ResetSwitch()
    {
        yield return new WaitForSeconds(0.1f);
        Resetting = false;
    }
   
    
}
