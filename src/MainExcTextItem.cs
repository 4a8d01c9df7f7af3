using MyJson;

/// <summary>
/// One row of a mapres file. ConfigManager.InitMainMapConfig reads mapstr into a MapItemConfig
/// and copies id and bgtype onto it.
/// </summary>
public class MainExcTextItem:VoBase
{
	/// <summary>
	/// The map's id, matched against MapPropertyItem.resid.
	/// </summary>
	public int id;

	/// <summary>
	/// Picks the track textures MapTex/line&lt;bgtype&gt; and MapTex/wheel&lt;bgtype&gt;.
	/// </summary>
	public int bgtype;

	/// <summary>
	/// The map itself, a MapItemConfig written as JSON text.
	/// </summary>
	public string mapstr;

	public MainExcTextItem():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));
		jsonNode_Object.Add("bgtype", new JsonNode_ValueNumber (bgtype));
		jsonNode_Object.Add("mapstr", new JsonNode_ValueString (mapstr));
		return jsonNode_Object;
	}

	/// <summary>
	/// A missing or null key leaves that field as it was. The json must be an object node.
	/// </summary>
	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
		if (jsonNode_Object.ContainsKey("id")&&!jsonNode_Object["id"].IsNull()) {
			id = (JsonNode_ValueNumber)jsonNode_Object["id"];
		}
		if (jsonNode_Object.ContainsKey("bgtype")&&!jsonNode_Object["bgtype"].IsNull()) {
			bgtype = (JsonNode_ValueNumber)jsonNode_Object["bgtype"];
		}
		if (jsonNode_Object.ContainsKey("mapstr")&&!jsonNode_Object["mapstr"].IsNull()) {
			mapstr = (JsonNode_ValueString)jsonNode_Object["mapstr"];
		}
	}
}
