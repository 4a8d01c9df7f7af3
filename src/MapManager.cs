/*
 * Builds a race level from configuration. Load finds the level's resource id, picks its map entry,
 * destroys the previous level's obstacles, track pieces and decorations, then instantiates new
 * ones from Resources and retextures track pieces by the map's background type. Each track piece
 * is wrapped in a BuildItem, whose constructor either places it from its saved config or chains it
 * onto the previous piece held in BeginPos, and adds a per-piece amount to MainMapNub. The manager
 * is a lazily created singleton reached through Self, and BuildItem reads and writes its shared
 * BeginPos and MainMapNub. AsyncLoadCase runs Load and then the car and UI setup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Pairs a placed track piece with its ResNameList index and, on construction, positions the
    /// piece and adds that piece type's amount to the manager's MainMapNub.
    /// </summary>
    public class BuildItem
    {
        /// <summary>
        /// The instantiated piece; Load destroys its GameObject when the level is rebuilt.
        /// </summary>
        public Transform CurTs;
        /// <summary>
        /// Index into ResNameList; when chaining, the next piece reads it to choose its turn.
        /// </summary>
        public int curresindex;

        /// <summary>
        /// With loadAll true, config must be non-null because its position and angles are read
        /// directly; with loadAll false it is ignored and the piece is chained onto Self.BeginPos.
        /// </summary>
        public BuildItem(Transform ts, int resindex, bool loadAll, BuildConfigItem config = null)
        {
            CurTs = ts;
            curresindex = resindex;

            if (loadAll == false)
            {
                // With no previous piece, the piece goes to the world origin and nothing is added
                // to MainMapNub.
                if (Self.BeginPos == null)
                {
                    ts.position = Vector3.zero;
                }
                else
                {
                    // The new piece starts where the previous piece's child named "End" is, so
                    // that child must exist on every chained prefab.
                    ts.position = Self.BeginPos.CurTs.Find("End").position;
                    // The yaw offset and the MainMapNub increment both come from the previous
                    // piece's index, not from resindex. Even indices 0, 2, 4, 6 subtract 90, 180,
                    // 270, 360 degrees; odd indices 1, 3, 5, 7 add them; 8 to 15 keep the previous
                    // yaw.
                    var index = Self.BeginPos.curresindex;
                    Debug.LogError(MapManager.self.MainMapNub);
                    if (index == 0)
                    {
                        // Example: previous piece index 2 at yaw 90 gives this piece yaw -90 and
                        // adds 4.
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y - 90,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 2)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y - 180,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 4;
                    }
                    else if (index == 4)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y - 270,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 6;
                    }
                    else if (index == 6)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y - 360,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 8;
                    }
                    else if (index == 1)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y + 90,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 3)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y + 180,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 4;
                    }
                    else if (index == 5)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y + 270,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 6;
                    }
                    else if (index == 7)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y + 360,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 8;
                    }
                    else if (index == 8)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 1;
                    }
                    else if (index == 9)
                    {
                        // Index 9 copies the yaw but adds nothing to MainMapNub.
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                    }
                    else if (index == 10)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 1;
                    }
                    else if (index == 11)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 12)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 13)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 14)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                    else if (index == 15)
                    {
                        ts.eulerAngles = new Vector3(ts.eulerAngles.x,
                            Self.BeginPos.CurTs.eulerAngles.y,
                            ts.eulerAngles.z);
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                    }
                }

                // The new piece becomes the anchor for the next chained piece.
                Self.BeginPos = this;
            }
            else
            {
                // Loading from config uses the saved transform as is; BeginPos is left unchanged
                // here, and Load sets it after the last piece.
                ts.position = new Vector3(config.PosX, config.PosY, config.PosZ);
                ts.eulerAngles = new Vector3(config.AngleX, config.AngleY, config.AngleZ);
                // The increments match the chained branch but are keyed on this piece's own index:
                // 0/1 add 2, 2/3 add 4, 4/5 add 6, 6/7 add 8, 8 and 10 add 1, 11 to 15 add 2, and
                // 9 or any other value adds 0.
                switch (resindex)
                {
                    case 0:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 2:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 4;
                        break;
                    case 4:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 6;
                        break;
                    case 6:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 8;
                        break;
                    case 1:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 3:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 4;
                        break;
                    case 5:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 6;
                        break;
                    case 7:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 8;
                        break;
                    case 8:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 1;
                        break;
                    case 9:
                        break;
                    case 10:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 1;
                        break;
                    case 11:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 12:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 13:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 14:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    case 15:
                        MapManager.self.MainMapNub = MapManager.self.MainMapNub + 2;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Assigned in the Self getter below; BuildItem reads and writes this instance's state through
    /// it.
    /// </summary>
    private static MapManager self;

    /// <summary>
    /// On first access with no instance, creates a new GameObject named "MapManager" and adds this
    /// component to it.
    /// </summary>
    public static MapManager Self
    {
        get
        {
            if (self == null)
            {
                var go = new GameObject();
                go.name = "MapManager";
                self = go.AddComponent<MapManager>();
            }

            return self;
        }
    }


    /// <summary>
    /// Last placed piece, which the next chained BuildItem attaches to; null until a piece is
    /// placed.
    /// </summary>
    private BuildItem BeginPos;
    /// <summary>
    /// Load resets this to 0, each BuildItem adds its piece's amount, and Load subtracts 2 at the
    /// end.
    /// </summary>
    public int MainMapNub;
    /// <summary>
    /// Indexed by a track piece's ResIndex, starting at 0; the order matches the rotation and
    /// increment cases in BuildItem.
    /// </summary>
    string[] ResNameList = new string[]
    {
        "EditModel/Edit#L#90",
        "EditModel/Edit#R#90",
        "EditModel/Edit#L#180",
        "EditModel/Edit#R#180",
        "EditModel/Edit#L#270",
        "EditModel/Edit#R#270",
        "EditModel/Edit#L#360",
        "EditModel/Edit#R#360",
        "EditModel/Edit#FangKuai",
        "EditModel/Edit#ZhongDian",
        "EditModel/Edit#Ao",
        "EditModel/Edit#JumpOne",
        "EditModel/Edit#JumpTwo",
        "EditModel/Edit#JumpThree",
        "EditModel/Edit#JumpFour",
    };

    /// <summary>
    /// Display labels in the same order as ResNameList.
    /// </summary>
    readonly string[] ResNameListChinese = new string[]
    {
        "左90",
        "右90",
        "左180",
        "右180",
        "左270",
        "右270",
        "左360",
        "右360",
        "方块",
        "终点",
        "凹",
        "跳台",
        "半跳",
        "凸",
        "凹凸",
    };

    /// <summary>
    /// Obstacle prefabs, indexed by an obstacle's ResIndex minus 1, so ResIndex 1 loads the first
    /// entry.
    /// </summary>
    string[] absNameList = new string[]
    {
        "EditModel/Obs#JianSu",
        "EditModel/Obs#JiaSu",
        "EditModel/Obs#Jinbi",
        "EditModel/Obs#TiaoTai",
    };

    /// <summary>
    /// Track pieces of the current level, in config order.
    /// </summary>
    private List<BuildItem> CurBuildList = new List<BuildItem>();
    private List<GameObject> absList = new List<GameObject>();
    private List<GameObject> decorateList = new List<GameObject>();
    private int lastindex = -1;

    /// <summary>
    /// Rebuilds the whole level for CaseIndex, replacing whatever was loaded before.
    /// </summary>
    public void Load(int CaseIndex)
    {
        Debug.LogError("当前关卡" + CaseIndex);
        MainMapNub = 0;
        // If no ClientCorresResList entry has id equal to CaseIndex, resid stays 0.
        int resid = 0;
        //文字去表找，找到对应的resIndex
        for (int i = 0; i < ConfigManager.ClientCorresResList.list.Length; i++)
        {
            if (ConfigManager.ClientCorresResList.list[i].id == CaseIndex)
            {
                resid = ConfigManager.ClientCorresResList.list[i].resid;
                break;
            }
        }

        MapItemConfig map = null;
        Dictionary<int, MapItemConfig> maps = ConfigManager.InitMainMapConfig(CaseIndex);
        // When resid has no map, the fallback key is ResConfigIndex times 10, so ResConfigIndex 3
        // reads key 30; if that key is also absent, the indexer throws KeyNotFoundException.
        if (maps.ContainsKey(resid))
        {
            map = maps[resid];
        }
        else
        {
            map = maps[ConfigManager.ResConfigIndex * 10];
        }

        // When the map entry is null, nothing is cleared or built, and MainMapNub ends at -2.
        if (map != null)
        {
            //检查是否有障碍物，有的话先清除
            for (var index = 0; index < absList.Count; index++)
            {
                GameObject obstacle = absList[index];
                // Unity's Destroy takes effect at the end of the frame, so the old objects stay in
                // the scene until then even though the lists are cleared below.
                Destroy(obstacle);
            }

            //检查是否清楚其他主干道
            for (var index = 0; index < CurBuildList.Count; index++)
            {
                GameObject piece = CurBuildList[index].CurTs.gameObject;
                Destroy(piece);
            }


            for (var i = 0; i < decorateList.Count; i++)
            {
                var g = decorateList[i];
                Destroy(g);
            }

            // The lists are emptied only after every old object has been queued for destruction.
            decorateList.Clear();
            absList.Clear();
            CurBuildList.Clear();


            //障碍物部分
            if (map.abslist != null)
            {
                for (int i = 0; i < map.abslist.Count; i++)
                {
                    // Obstacles use a 1-based ResIndex, so 1 to 4 map to the four absNameList
                    // prefabs.
                    var obj =
                        Resources.Load(absNameList[map.abslist[i].ResIndex - 1]);
                    GameObject itemBuild = Instantiate(obj as GameObject);


                    absList.Add(itemBuild);
                    itemBuild.transform.SetParent(transform);
                    itemBuild.transform.localScale = Vector3.one;
                    itemBuild.transform.position = new Vector3(map.abslist[i].PosX,
                        map.abslist[i].PosY, map.abslist[i].PosZ);
                    itemBuild.transform.eulerAngles = new Vector3(map.abslist[i].AngleX,
                        map.abslist[i].AngleY, map.abslist[i].AngleZ);
                }
            }


            if (map.list != null)
            {
                for (int i = 0; i < map.list.Count; i++)
                {
                    object obj = null;
                    // The first entry always uses the start prefab, whatever its ResIndex, but
                    // that ResIndex is still passed on and counted toward MainMapNub.
                    if (i == 0)
                    {
                        obj = Resources.Load("EditModel/Qidian");
                    }
                    else
                    {
                        obj = Resources.Load(ResNameList[map.list[i].ResIndex]);
                    }

                    GameObject itemBuild = Instantiate(obj as GameObject);
                    itemBuild.transform.SetParent(transform);
                    itemBuild.transform.localScale = Vector3.one;
                    // loadAll is true, so the piece takes its saved transform and does not chain.
                    BuildItem item = new BuildItem(itemBuild.transform, map.list[i].ResIndex, true, map.list[i]);
                    CurBuildList.Add(item);
                    // Leaving the last piece in BeginPos lets a later chained BuildItem continue
                    // from the end of the loaded track.
                    if (i == map.list.Count - 1)
                    {
                        BeginPos = item;
                    }
                }
            }

            if (map.decoratelist != null)
            {
                for (int i = 0; i < map.decoratelist.Count; i++)
                {
                    var obj =
                        Resources.Load("DecorateRes/Body" + map.decoratelist[i].ResIndex);
                    GameObject itemBuild = Instantiate(obj as GameObject);


                    decorateList.Add(itemBuild);
                    itemBuild.transform.SetParent(transform);
                    itemBuild.transform.localScale = Vector3.one;
                    // Decorations keep their saved X, Z and angles, but Y is fixed at -5.5
                    // whatever the config holds.
                    itemBuild.transform.position = new Vector3(map.decoratelist[i].PosX,
                        -5.5f, map.decoratelist[i].PosZ);
                    itemBuild.transform.eulerAngles = new Vector3(map.decoratelist[i].AngleX,
                        map.decoratelist[i].AngleY, map.decoratelist[i].AngleZ);
                }
            }

            // Both textures come from the map's bgtype, so bgtype 2 loads "MapTex/line2" and
            // "MapTex/wheel2".
            var linetex = Resources.Load<Texture>("MapTex/line" + map.bgtype);
            var wheeltex = Resources.Load<Texture>("MapTex/wheel" + map.bgtype);
            for (var j = 0; j < CurBuildList.Count; j++)
            {
                // Matches on the instance name, which Instantiate builds from the prefab name, so
                // "Edit#JumpOne(Clone)" matches "Jump" and "Edit#L#90(Clone)" matches "L#".
                if (CurBuildList[j].CurTs.name.Contains("FangKuai") ||
                    CurBuildList[j].CurTs.name.Contains("Jump") ||
                    CurBuildList[j].CurTs.name.Contains("Ao"))
                {
                    var renderers = CurBuildList[j].CurTs.gameObject.GetComponentsInChildren<MeshRenderer>();
                    if (renderers.Length > 0)
                    {
                        // Only the first material of the first MeshRenderer found in the piece and
                        // its children is retextured; Unity's materials property gives this
                        // renderer its own material copies, so other pieces sharing the material
                        // are not changed.
                        renderers[0].materials[0].mainTexture = linetex;
                    }
                }

                if (CurBuildList[j].CurTs.name.Contains("L#") ||
                    CurBuildList[j].CurTs.name.Contains("R#"))
                {
                    var renderers = CurBuildList[j].CurTs.gameObject.GetComponentsInChildren<MeshRenderer>();
                    if (renderers.Length > 0)
                    {
                        renderers[0].materials[0].mainTexture = wheeltex;
                    }
                }
            }
        }

        Debug.LogError(MainMapNub);
        // Example: pieces with ResIndex 8, 0 and 9 add 1 + 2 + 0 = 3, so MainMapNub ends at 1.
        MainMapNub = MainMapNub - 2;
    }

    /// <summary>
    /// The placed track pieces in order, from the start to the finish.
    /// </summary>
    public List<Transform> GetBuildList()
    {
        // Returns a new list, so callers can change it without touching CurBuildList.
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < CurBuildList.Count; i++)
        {
            list.Add(CurBuildList[i].CurTs);
        }
        return list;
    }

    /// <summary>
    /// After a frame, builds the level and puts the player's car and the AI cars at the start,
    /// then calls back with the level's name and the seconds it took. While the tutorial's race is
    /// pending ("Guide" 1) its step 5 button starts the race; otherwise the race starts here.
    /// </summary>
    public IEnumerator AsyncLoadCase(int CaseIndex, System.Action<string, float> callback)
    {
        // The start time is taken before the one-frame wait, so the reported seconds include that
        // frame.
        float begintime = Time.time;
        yield return null;
        Load(CaseIndex);
        PeopleController.Self.InitProperty();
        AiManager.Self.LoadAiCase();
        callback("Case" + CaseIndex, Time.time - begintime);
        if (PlayerPrefs.GetInt("Guide") == 1)
        {
            UiGuide.Self.SetShow(5);
        }
        else
        {
            UiGame.Self.SetShow();
            GameManager.Self.ResetCamPos();
            UiLoading.Self.Hide();
        }
    }
}
