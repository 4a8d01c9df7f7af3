/*
 * Converts a single name string to and from a JSON object under the "name" key; an absent or null
 * key leaves the field unchanged.
 */
using MyJson;

public class AiName:VoBase
{
	public string name;

	public AiName():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
jsonNode_Object.Add("name", new JsonNode_ValueString (name));
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("name")&&!jsonNode_Object["name"].IsNull()) {
name = (JsonNode_ValueString)jsonNode_Object["name"];
			}
	}
}
