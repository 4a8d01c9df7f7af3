using MyJson;

/// <summary>
/// One placed piece of a map: what it is and its world pose.
/// </summary>
public class BuildConfigItem:VoBase
{
	/// <summary>
	/// Track: index into MapManager's piece list; obstacles: 1 to 4; scenery: DecorateRes/Body&lt;ResIndex&gt;.
	/// </summary>
	public int ResIndex;

	public float PosX;

	public float PosY;

	public float PosZ;

	public float AngleX;

	public float AngleY;

	public float AngleZ;

	public BuildConfigItem():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		jsonNode_Object.Add("ResIndex", new JsonNode_ValueNumber (ResIndex));
		jsonNode_Object.Add("PosX", new JsonNode_ValueNumber (PosX));
		jsonNode_Object.Add("PosY", new JsonNode_ValueNumber (PosY));
		jsonNode_Object.Add("PosZ", new JsonNode_ValueNumber (PosZ));
		jsonNode_Object.Add("AngleX", new JsonNode_ValueNumber (AngleX));
		jsonNode_Object.Add("AngleY", new JsonNode_ValueNumber (AngleY));
		jsonNode_Object.Add("AngleZ", new JsonNode_ValueNumber (AngleZ));
		return jsonNode_Object;
	}

	/// <summary>
	/// A missing or null key leaves that field as it was. The json must be an object node.
	/// </summary>
	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
		if (jsonNode_Object.ContainsKey("ResIndex")&&!jsonNode_Object["ResIndex"].IsNull()) {
			ResIndex = (JsonNode_ValueNumber)jsonNode_Object["ResIndex"];
		}
		if (jsonNode_Object.ContainsKey("PosX")&&!jsonNode_Object["PosX"].IsNull()) {
			PosX = (JsonNode_ValueNumber)jsonNode_Object["PosX"];
		}
		if (jsonNode_Object.ContainsKey("PosY")&&!jsonNode_Object["PosY"].IsNull()) {
			PosY = (JsonNode_ValueNumber)jsonNode_Object["PosY"];
		}
		if (jsonNode_Object.ContainsKey("PosZ")&&!jsonNode_Object["PosZ"].IsNull()) {
			PosZ = (JsonNode_ValueNumber)jsonNode_Object["PosZ"];
		}
		if (jsonNode_Object.ContainsKey("AngleX")&&!jsonNode_Object["AngleX"].IsNull()) {
			AngleX = (JsonNode_ValueNumber)jsonNode_Object["AngleX"];
		}
		if (jsonNode_Object.ContainsKey("AngleY")&&!jsonNode_Object["AngleY"].IsNull()) {
			AngleY = (JsonNode_ValueNumber)jsonNode_Object["AngleY"];
		}
		if (jsonNode_Object.ContainsKey("AngleZ")&&!jsonNode_Object["AngleZ"].IsNull()) {
			AngleZ = (JsonNode_ValueNumber)jsonNode_Object["AngleZ"];
		}
	}
}
