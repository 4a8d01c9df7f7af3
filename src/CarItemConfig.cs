using MyJson;

/// <summary>
/// One race car (MapConfig/cars). Cars 1 to 6 come from the production lines, 23 to 26 are prizes.
/// </summary>
public class CarItemConfig:VoBase
{
	public int id;

	/// <summary>
	/// Model index: the car is built from CarModel/Model&lt;carid&gt;.
	/// </summary>
	public int carid;

	public string name;

	/// <summary>
	/// Sprite name under Car2dTex/.
	/// </summary>
	public string pic;

	/// <summary>
	/// Straight speed before the level's sp_down: LineSpeed = (speed - sp_down) / 200. 1 shows as 极高.
	/// </summary>
	public int speed;

	/// <summary>
	/// Drift turn rate, percent of LineSpeed, in degrees per physics step.
	/// </summary>
	public int wdspeed;

	/// <summary>
	/// Straighten-out time in hundredths of a second (PeopleController overrides it).
	/// </summary>
	public int huizheng;

	/// <summary>
	/// Turn-rate gain per drift step, percent of the drift turn rate.
	/// </summary>
	public int wdspeedup;

	/// <summary>
	/// Extra model yaw per drift step, in degrees.
	/// </summary>
	public int pianyi;

	/// <summary>
	/// Cap on the summed turn-rate gain, in hundredths.
	/// </summary>
	public int upper;

	/// <summary>
	/// Cap on the summed model yaw, in degrees.
	/// </summary>
	public int pianyisx;

	public CarItemConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));
		jsonNode_Object.Add("carid", new JsonNode_ValueNumber (carid));
		jsonNode_Object.Add("name", new JsonNode_ValueString (name));
		jsonNode_Object.Add("pic", new JsonNode_ValueString (pic));
		jsonNode_Object.Add("speed", new JsonNode_ValueNumber (speed));
		jsonNode_Object.Add("wdspeed", new JsonNode_ValueNumber (wdspeed));
		jsonNode_Object.Add("huizheng", new JsonNode_ValueNumber (huizheng));
		jsonNode_Object.Add("wdspeedup", new JsonNode_ValueNumber (wdspeedup));
		jsonNode_Object.Add("pianyi", new JsonNode_ValueNumber (pianyi));
		jsonNode_Object.Add("upper", new JsonNode_ValueNumber (upper));
		jsonNode_Object.Add("pianyisx", new JsonNode_ValueNumber (pianyisx));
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
		if (jsonNode_Object.ContainsKey("carid")&&!jsonNode_Object["carid"].IsNull()) {
			carid = (JsonNode_ValueNumber)jsonNode_Object["carid"];
		}
		if (jsonNode_Object.ContainsKey("name")&&!jsonNode_Object["name"].IsNull()) {
			name = (JsonNode_ValueString)jsonNode_Object["name"];
		}
		if (jsonNode_Object.ContainsKey("pic")&&!jsonNode_Object["pic"].IsNull()) {
			pic = (JsonNode_ValueString)jsonNode_Object["pic"];
		}
		if (jsonNode_Object.ContainsKey("speed")&&!jsonNode_Object["speed"].IsNull()) {
			speed = (JsonNode_ValueNumber)jsonNode_Object["speed"];
		}
		if (jsonNode_Object.ContainsKey("wdspeed")&&!jsonNode_Object["wdspeed"].IsNull()) {
			wdspeed = (JsonNode_ValueNumber)jsonNode_Object["wdspeed"];
		}
		if (jsonNode_Object.ContainsKey("huizheng")&&!jsonNode_Object["huizheng"].IsNull()) {
			huizheng = (JsonNode_ValueNumber)jsonNode_Object["huizheng"];
		}
		if (jsonNode_Object.ContainsKey("wdspeedup")&&!jsonNode_Object["wdspeedup"].IsNull()) {
			wdspeedup = (JsonNode_ValueNumber)jsonNode_Object["wdspeedup"];
		}
		if (jsonNode_Object.ContainsKey("pianyi")&&!jsonNode_Object["pianyi"].IsNull()) {
			pianyi = (JsonNode_ValueNumber)jsonNode_Object["pianyi"];
		}
		if (jsonNode_Object.ContainsKey("upper")&&!jsonNode_Object["upper"].IsNull()) {
			upper = (JsonNode_ValueNumber)jsonNode_Object["upper"];
		}
		if (jsonNode_Object.ContainsKey("pianyisx")&&!jsonNode_Object["pianyisx"].IsNull()) {
			pianyisx = (JsonNode_ValueNumber)jsonNode_Object["pianyisx"];
		}
	}
}
