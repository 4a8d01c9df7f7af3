/*
 * Holds one entry with an id, a car id, a text value and a type, converted to and from a flat JSON
 * object keyed by field name.
 */
using MyJson;

public class ramcaritem:VoBase
{
	public int id;
	
	public int carid;

	public string str;

	public int type;

	public ramcaritem():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));

jsonNode_Object.Add("carid", new JsonNode_ValueNumber (carid));

jsonNode_Object.Add("str", new JsonNode_ValueString (str));

jsonNode_Object.Add("type", new JsonNode_ValueNumber (type));
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		// json must be a JSON object; partial objects update only the keys they contain and leave
		// other fields as they were, 0 or null on a new instance.
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("id")&&!jsonNode_Object["id"].IsNull()) {
id = (JsonNode_ValueNumber)jsonNode_Object["id"];
			}
if (jsonNode_Object.ContainsKey("carid")&&!jsonNode_Object["carid"].IsNull()) {
carid = (JsonNode_ValueNumber)jsonNode_Object["carid"];
			}
if (jsonNode_Object.ContainsKey("str")&&!jsonNode_Object["str"].IsNull()) {
str = (JsonNode_ValueString)jsonNode_Object["str"];
			}
if (jsonNode_Object.ContainsKey("type")&&!jsonNode_Object["type"].IsNull()) {
type = (JsonNode_ValueNumber)jsonNode_Object["type"];
			}
	}
}
