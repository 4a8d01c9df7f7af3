/*
 * Holds a list of AiName entries and turns it into, and back from, a JSON object with one "list"
 * key, each element using AiName's own methods.
 */
using System.Collections.Generic;
using MyJson;

public class AiConfig:VoBase
{
	public List<AiName> list;

	public AiConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
if (list != null) {
	JsonNode_Array jsonNode_Array = new JsonNode_Array ();
	foreach (AiName obj in list) {
		// Null elements are written as JSON null, keeping array positions aligned with the list.
		jsonNode_Array.Add(obj!=null?obj.Serialized():jsonNull());
	}
	jsonNode_Object ["list"] = jsonNode_Array;
}
else {
	jsonNode_Object ["list"] = jsonNull();
}
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
				JsonNode_Array jsonNode_Array = (JsonNode_Array)jsonNode_Object["list"];
				// Reading skips null entries, so [a, null, b] returns as [a, b]; a missing or null
				// "list" keeps the old list.
				list = new List<AiName>();
				foreach (IJsonNode jsonNode in jsonNode_Array) {
					if (!jsonNode.IsNull()) {
						AiName vo = new AiName();
						vo.Unserialized(jsonNode as JsonNode_Object);
						list.Add(vo);
					}
				}
			}
	}
}
