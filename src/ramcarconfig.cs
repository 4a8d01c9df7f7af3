/*
 * Wraps a list of ramcaritem entries and maps it to and from a JSON object holding one "list"
 * array, each element using ramcaritem's own conversion.
 */
using System.Collections.Generic;
using MyJson;

public class ramcarconfig:VoBase
{
	public List<ramcaritem> list;

	public ramcarconfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
if (list != null) {
	JsonNode_Array jsonNode_Array = new JsonNode_Array ();
	foreach (ramcaritem obj in list) {
		jsonNode_Array.Add(obj!=null?obj.Serialized():jsonNull());
	}
	jsonNode_Object ["list"] = jsonNode_Array;
}
else {
	// A null list is stored as JSON null, which Unserialized treats the same as a missing key.
	jsonNode_Object ["list"] = jsonNull();
}
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
				JsonNode_Array jsonNode_Array = (JsonNode_Array)jsonNode_Object["list"];
				// An empty array yields a new empty list, replacing any earlier one.
				list = new List<ramcaritem>();
				foreach (IJsonNode jsonNode in jsonNode_Array) {
					if (!jsonNode.IsNull()) {
						ramcaritem vo = new ramcaritem();
						vo.Unserialized(jsonNode as JsonNode_Object);
						list.Add(vo);
					}
				}
			}
	}
}
