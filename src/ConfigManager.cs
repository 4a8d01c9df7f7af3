/*
 * Loads the game's configuration tables from text resources under MapConfig into static fields.
 * Most tables become dictionaries keyed by each row's id. The static methods also compute offline
 * coin rewards from the current player config and update its coin total. Init fills the language,
 * suffix, car, car-model, sponsor, AI and rancar tables; the main map, mapconfig and mingan tables
 * load only through their own methods. The value classes read and write their fields through
 * MyJson nodes, skipping keys that are absent or JSON null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using MyJson;

public class ConfigManager
{
    /// <summary>
    /// Group number of the mapres resource held in ClientMainMapConfig; it is -1 until
    /// InitMainMapConfig first stores a group.
    /// </summary>
    public static int ResConfigIndex = -1;


    /// <summary>
    /// Filled by InitMainMapConfig for one group of cases at a time and stays null until then.
    /// </summary>
    public static Dictionary<int, MapItemConfig> ClientMainMapConfig;
    public static Dictionary<int, CarItemConfig> ClientCarConfig;
    public static MapPropertyConfig ClientCorresResList;
    /// <summary>
    /// Nothing in this class assigns this field, yet GetOfflineReward, GetCurCarOfflineReward and
    /// UpdateCoin dereference it, so it must be set before any of them runs.
    /// </summary>
    public static UsePlayConfig CurPlayerConfig;
    public static Dictionary<int, CarQuantitativeItem> CurCarQuantitativeConfig;
    public static Dictionary<int, ramcaritem> RamcarConfig;
    public static Dictionary<int, SuffixItem> SuffixTextConfig;
    public static AiConfig CurAiConfig;
    public static Dictionary<int, LanguageItem> ClientLanguageConfig;
    /// <summary>
    /// Keyed by each item's str text rather than by id.
    /// </summary>
    public static Dictionary<string, MinganItem> ClientMinganConfig;
    public static Dictionary<int, SponsorItem> ClientSponsorConfig;
    // Use this for initialization

    public static void Init()
    {

        // Each loader reads its own resource and replaces its own field, so none of these calls
        // uses another's result.
        InitLanguageConfig();

        InitSuffixConfig();

        InitCarConfig();

        InitCurCarQuantitativeConfig();

        InitSponsorConfig();
        InitCurAiConfig();

        InitRamCarConfig();
    }

    public static void InitSuffixConfig()
    {
        SuffixConfig config = new SuffixConfig();
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/unit"));
        SuffixTextConfig = new Dictionary<int, SuffixItem>();
        // Keys here are 1-based positions in the array, not ids, so the first suffix entry is key
        // 1 and the tenth is key 10.
        for (int i = 0; i < config.list.Length; ++i)
        {
            SuffixTextConfig.Add(i + 1, config.list[i]);
        }
    }

    public static void InitSponsorConfig()
    {
        SponsorConfig config = new SponsorConfig();
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/sponsor"));
        ClientSponsorConfig = new Dictionary<int, SponsorItem>();
        for (int i = 0; i < config.list.Count; ++i)
        {

            // Dictionary.Add throws ArgumentException on a repeated id, which stops loading with
            // the table only partly filled; the car, car-model, language and rancar tables behave
            // the same.
            ClientSponsorConfig.Add(config.list[i].id, config.list[i]);

        }

    }

    public static void InitLanguageConfig()
    {
        ClientLanguageConfig = new Dictionary<int, LanguageItem>();
        LanguageConfig config = new LanguageConfig();
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/languageconfig"));
        for (int i = 0; i < config.list.Count; ++i)
        {

            ClientLanguageConfig.Add(config.list[i].id, config.list[i]);

        }

    }

    /// <summary>
    /// Init does not call this, so ClientMinganConfig stays null until this runs.
    /// </summary>
    public static void InitMinganConfig()
    {
        ClientMinganConfig = new Dictionary<string, MinganItem>();
        MinganConfig config = new MinganConfig();

        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/configmingan"));
        for (int i = 0; i < config.list.Count; ++i)
        {
            // Repeated str values are skipped instead of throwing, so the first row with a given
            // text is the one kept.
            if (!ClientMinganConfig.ContainsKey(config.list[i].str))
            {
                ClientMinganConfig.Add(config.list[i].str, config.list[i]);
            }

        }

    }

    public static void InitRamCarConfig() {
        RamcarConfig = new Dictionary<int, ramcaritem>();

        ramcarconfig ramConfig = new ramcarconfig();
        ramConfig.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/rancar"));
        for (int i = 0; i < ramConfig.list.Count; ++i)
        {

            RamcarConfig.Add(ramConfig.list[i].id, ramConfig.list[i]);

        }

    }



    public static void InitCurCarQuantitativeConfig()
    {
        CarQuantitativeConfig config = new CarQuantitativeConfig();
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/carmodel"));

        CurCarQuantitativeConfig = new Dictionary<int, CarQuantitativeItem>();
        for (int i = 0; i < config.list.Count; ++i)
        {

            CurCarQuantitativeConfig.Add(config.list[i].id, config.list[i]);

        }

    }

    public static Dictionary<int, MapItemConfig> InitMainMapConfig(int curcase)
    {
        // Cases are grouped by ten: (curcase - 1) / 10 + 1 turns cases 1-10 into 1 and 11-20 into
        // 2. When that group equals ResConfigIndex, the dictionary already built is returned
        // without reading the resource again.
        if (ResConfigIndex == (curcase - 1) / 10 + 1)
        {


            return ClientMainMapConfig;
        }

        ResConfigIndex = (curcase - 1) / 10 + 1;

        // Groups above 5 share mapres5; case 73 gives group 8, which is clamped to 5. Integer
        // division truncates toward zero, so case 0 gives (-1) / 10 + 1 = 1.
        if (ResConfigIndex >5) {
            ResConfigIndex = 5;
        }

        MainExcTextList config = new MainExcTextList();
        // The resource name is built from the group, for example "MapConfig/mapres3" for cases
        // 21-30.
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/mapres" + ResConfigIndex));

        ClientMainMapConfig = new Dictionary<int, MapItemConfig>();
        for (int i = 0; i < config.list.Count; ++i)
        {
            // Each outer entry carries its map as a nested mapstr that is parsed into a new
            // MapItemConfig. index and bgtype are assigned after that parse, so the outer entry's
            // id and bgtype are the values kept.
            MapItemConfig map = new MapItemConfig();
            map.Unserialized(config.list[i].mapstr);
            map.index = config.list[i].id;
            map.bgtype = config.list[i].bgtype;
            ClientMainMapConfig.Add(map.index, map);
        }



        return ClientMainMapConfig;
    }

    public static void InitCorResConfig()
    {

        ClientCorresResList = new MapPropertyConfig();
        ClientCorresResList.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/mapconfig"));
    }


    public static void InitCurAiConfig()
    {

        CurAiConfig = new AiConfig();
        CurAiConfig.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/mzb"));
    }

    public static BigInt GetOfflineReward(int time)
    {
        BigInt reward = new BigInt();

        foreach (var line in ConfigManager.CurPlayerConfig.buildConfig)
        {
            // The level comes from the PlayerPrefs key "Sponsor_<id>_1" and defaults to 1 when
            // that key was never saved.
            int sonlevel = 1;
            if (PlayerPrefs.HasKey("Sponsor_" + line.Value.id.ToString() + "_" + 1))
            {
                sonlevel = PlayerPrefs.GetInt("Sponsor_" + line.Value.id.ToString() + "_" + 1);
            }
            if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
            {
                sonlevel = sonlevel * 2;
            }



            // Each unlocked line adds its rate, earn / cd * sonlevel, divided before multiplying.
            // For example, earn 100, cd 4, stored level 3 and buff 555 add 100 / 4 * 6 = 150.
            reward = reward + new BigInt(line.Value.earn) / line.Value.cd * sonlevel;
        }
        // The summed rate is scaled by the offline time passed in, so a rate of 150 over 60
        // gives 9000.
        reward = reward * time;

        return reward;



    }


    /// <summary>
    /// Walks every buildConfig entry to find the one matching carid. When no id matches, nothing is
    /// added to the new BigInt before it is multiplied by time.
    /// </summary>
    public static BigInt GetCurCarOfflineReward(int carid, int time)
    {
        BigInt reward = new BigInt();

        foreach (var line in ConfigManager.CurPlayerConfig.buildConfig)
        {
            int sonlevel = 1;
            // Only the entry whose id equals carid counts, with its saved level and the doubling.
            if (carid == line.Value.id)
            {
                if (PlayerPrefs.HasKey("Sponsor_" + line.Value.id.ToString() + "_" + 1))
                {
                    sonlevel = PlayerPrefs.GetInt("Sponsor_" + line.Value.id.ToString() + "_" + 1);
                }
                if (ConfigManager.CurPlayerConfig.bufConfig.ContainsKey(555))
                {
                    sonlevel = sonlevel * 2;
                }



                reward = reward + new BigInt(line.Value.earn) / line.Value.cd * sonlevel;
            }
        }
        reward = reward * time;

        return reward;



    }

    public static void InitCarConfig()
    {
        CarConfig config = new CarConfig();
        config.Unserialized(ToolManager.Self.GetResourcesText("MapConfig/cars"));

        ClientCarConfig = new Dictionary<int, CarItemConfig>();
        for (int i = 0; i < config.list.Length; ++i)
        {

            ClientCarConfig.Add(config.list[i].id, config.list[i]);

        }

    }
    /// <summary>
    /// Returns the time since the Unix epoch in UTC: seconds by default, milliseconds when bflag is
    /// false.
    /// </summary>
    public static long GetTimeStamp(bool bflag = true)

    {

        // The epoch's Kind is Unspecified, but DateTime subtraction ignores Kind, so the span is
        // the plain elapsed time from UtcNow back to 1970-01-01.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);

        long time;

        if (bflag)

        {

            // Convert.ToInt64 rounds the fractional seconds to the nearest whole number, with ties
            // going to the even value, rather than truncating them; 12.5 becomes 12 and 13.5
            // becomes 14.
            time = Convert.ToInt64(ts.TotalSeconds);

        }

        else

        {

            time = Convert.ToInt64(ts.TotalMilliseconds);

        }

        return time;

    }

    /// <summary>
    /// Adds CurAddNub to the player's coins, or subtracts it when add is false.
    /// </summary>
    public static void UpdateCoin(BigInt CurAddNub,bool add = true) {

        BigInt coin = CurPlayerConfig.Coin;

        if (add)
        {
            coin = coin + CurAddNub;
        }
        else {
            coin = coin - CurAddNub;
        }
        // The result is stored back into CurPlayerConfig before UpdateGold runs, so the refresh
        // reads the new total.
        CurPlayerConfig.Coin = coin;

        GameManager.Self.UpdateGold();
    }

}



    /// <summary>
    /// One language row that links a numeric id and a key to its display text; ClientLanguageConfig
    /// indexes these by id.
    /// </summary>
    public class LanguageItem : VoBase
    {
        public int id;
        public string key;
        public string str;

            public LanguageItem()
            {
               
            }

            public override IJsonNode Serialized()
            {
            JsonNode_Object obj = new JsonNode_Object();
            obj["id"] = new JsonNode_ValueNumber(id);
            obj["key"] = new JsonNode_ValueString(key);
            obj["str"] = new JsonNode_ValueString(str);
            return obj;
           
            }

            /// <summary>
            /// Each field is set only when its key is present and not JSON null, so a missing key
            /// leaves the field's earlier value, which is 0 or null on a new item.
            /// </summary>
            public override void Unserialized(IJsonNode json)
            {

            // If json is not a JsonNode_Object, node becomes null and the first ContainsKey call
            // throws NullReferenceException.
            JsonNode_Object node = json as JsonNode_Object;

            if (node.ContainsKey("id") && !node["id"].IsNull())
            {
                id = node["id"] as JsonNode_ValueNumber;
            }

            if (node.ContainsKey("key") && !node["key"].IsNull())
            {
                key = node["key"] as JsonNode_ValueString;
            }

            if (node.ContainsKey("str") && !node["str"].IsNull())
            {
                str = node["str"] as JsonNode_ValueString;
            }

            }

    }

    public class MinganConfig : VoBase
    {
        public List<MinganItem> list;

        public MinganConfig()
        {
            
        }

        /// <summary>
        /// A null list is written as JSON null and a null element as a null array entry, so the
        /// written shape keeps the list's positions.
        /// </summary>
        public override IJsonNode Serialized()
        {
            JsonNode_Object obj = new JsonNode_Object();
            if (list != null)
            {
                var arr = new JsonNode_Array();
                foreach (var config in list)
                {
                    arr.Add(config != null ? config.Serialized() : jsonNull());
                }
                obj["list"] = arr;
            }
            else
            {
                obj["list"] = jsonNull();
            }
            return obj;
        }

        /// <summary>
        /// Null array elements are skipped, so a list read back can be shorter than the array. When
        /// the key is missing or null, list keeps its earlier value, which is null on a new object.
        /// </summary>
        public override void Unserialized(IJsonNode json)
        {
            JsonNode_Object node = json as JsonNode_Object;

            if (node.ContainsKey("list") && !node["list"].IsNull())
            {
                var listArr = node["list"] as JsonNode_Array;
                list = new List<MinganItem>();
                foreach (var tempNode in listArr)
                {
                    if (!tempNode.IsNull())
                    {
                        MinganItem tempconfig = new MinganItem();
                        tempconfig.Unserialized(tempNode as JsonNode_Object);
                        list.Add(tempconfig);
                    }
                }
            }

        }

    }

    /// <summary>
    /// A single mingan row; InitMinganConfig uses its str as the dictionary key.
    /// </summary>
    public class MinganItem : VoBase
    {
        public int id;
        public string str;

        public MinganItem()
        {
            
        }

        public override IJsonNode Serialized()
        {
            JsonNode_Object obj = new JsonNode_Object();
            obj["id"] = new JsonNode_ValueNumber(id);
            obj["str"] = new JsonNode_ValueString(str);
            return obj;

        }

        public override void Unserialized(IJsonNode json)
        {

            JsonNode_Object node = json as JsonNode_Object;

            if (node.ContainsKey("id") && !node["id"].IsNull())
            {
                id = node["id"] as JsonNode_ValueNumber;
            }

            if (node.ContainsKey("str") && !node["str"].IsNull())
            {
                str = node["str"] as JsonNode_ValueString;
            }
        }

    }


    /// <summary>
    /// Holds only an index string; the row's position in the suffix array decides its key in
    /// SuffixTextConfig.
    /// </summary>
    public class SuffixItem : VoBase
    {
        public string index;

        public SuffixItem()
        {
            
        }

        public override IJsonNode Serialized()
        {
            JsonNode_Object obj = new JsonNode_Object();
            obj["index"] = new JsonNode_ValueString(index);
            return obj;
           
        }

        public override void Unserialized(IJsonNode json)
        {
            JsonNode_Object obj = json as JsonNode_Object;
            if (obj.ContainsKey("index") && !obj["index"].IsNull())
            {
                index = obj["index"] as JsonNode_ValueString;
            }

            
        }

    }

    /// <summary>
    /// Reads MapItemConfig rows straight from a list array. InitMainMapConfig instead goes through
    /// MainExcTextList and parses a nested mapstr for each entry.
    /// </summary>
    public class MainMapConfig : VoBase
    {
        public List<MapItemConfig> list;

        public MainMapConfig()
        {
			
        }

        public override IJsonNode Serialized()
        {
            JsonNode_Object obj = new JsonNode_Object();
            if (list != null)
            {
                var arr = new JsonNode_Array();
                foreach (var config in list)
                {
                    arr.Add(config != null ? config.Serialized() : jsonNull());
                }
                obj["list"] = arr;
            }
            else
            {
                obj["list"] = jsonNull();
            }
            return obj;
        }

        /// <summary>
        /// Follows the same rules as MinganConfig.Unserialized: a missing or null list leaves the
        /// field as it was, and null elements are dropped.
        /// </summary>
        public override void Unserialized(IJsonNode json)
        {
            JsonNode_Object node = json as JsonNode_Object;

            if (node.ContainsKey("list") && !node["list"].IsNull())
            {
                var listArr = node["list"] as JsonNode_Array;
                list = new List<MapItemConfig>();
                foreach (var tempNode in listArr)
                {
                    if (!tempNode.IsNull())
                    {
                        MapItemConfig tempconfig = new MapItemConfig();
                        tempconfig.Unserialized(tempNode as JsonNode_Object);
                        list.Add(tempconfig);
                    }
                }
            }

        }

    }
