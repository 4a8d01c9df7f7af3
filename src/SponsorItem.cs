/*
 * Holds one sponsor record of four integer fields and a string cost, mapped one to one onto a flat
 * JSON object keyed by field name.
 */
using MyJson;

public class SponsorItem:VoBase
{
	public int id;
	
	public int scxid;
	
	public int type;
	
	public int nub;

	/// <summary>
	/// cost is a string while the other fields are numbers, so the JSON must carry it as a string
	/// for the cast in Unserialized to succeed.
	/// </summary>
	public string cost;

	public SponsorItem():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));

jsonNode_Object.Add("scxid", new JsonNode_ValueNumber (scxid));

jsonNode_Object.Add("type", new JsonNode_ValueNumber (type));

jsonNode_Object.Add("nub", new JsonNode_ValueNumber (nub));

jsonNode_Object.Add("cost", new JsonNode_ValueString (cost));
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			// Each field is set only when its key exists with a non-null value, so partial JSON
			// updates only the fields it names.
			if (jsonNode_Object.ContainsKey("id")&&!jsonNode_Object["id"].IsNull()) {
id = (JsonNode_ValueNumber)jsonNode_Object["id"];
			}
if (jsonNode_Object.ContainsKey("scxid")&&!jsonNode_Object["scxid"].IsNull()) {
scxid = (JsonNode_ValueNumber)jsonNode_Object["scxid"];
			}
if (jsonNode_Object.ContainsKey("type")&&!jsonNode_Object["type"].IsNull()) {
type = (JsonNode_ValueNumber)jsonNode_Object["type"];
			}
if (jsonNode_Object.ContainsKey("nub")&&!jsonNode_Object["nub"].IsNull()) {
nub = (JsonNode_ValueNumber)jsonNode_Object["nub"];
			}
if (jsonNode_Object.ContainsKey("cost")&&!jsonNode_Object["cost"].IsNull()) {
cost = (JsonNode_ValueString)jsonNode_Object["cost"];
			}
	}
}
