using MyJson;

/// <summary>
/// One level's row in MapConfig/mapconfig.
/// </summary>
public class MapPropertyItem:VoBase
{
	/// <summary>
	/// The level.
	/// </summary>
	public int id;

	/// <summary>
	/// The id of the map this level plays.
	/// </summary>
	public int resid;

	/// <summary>
	/// Taken off every car's speed on this level.
	/// </summary>
	public int sp_down;

	public MapPropertyItem():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));
		jsonNode_Object.Add("resid", new JsonNode_ValueNumber (resid));
		jsonNode_Object.Add("sp_down", new JsonNode_ValueNumber (sp_down));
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
		if (jsonNode_Object.ContainsKey("resid")&&!jsonNode_Object["resid"].IsNull()) {
			resid = (JsonNode_ValueNumber)jsonNode_Object["resid"];
		}
		if (jsonNode_Object.ContainsKey("sp_down")&&!jsonNode_Object["sp_down"].IsNull()) {
			sp_down = (JsonNode_ValueNumber)jsonNode_Object["sp_down"];
		}
	}
}
