/*
 * Wraps a list of BufItem entries and maps it to and from a JSON object with a single "list"
 * array, handing each element to BufItem's Serialized and Unserialized.
 */
using System.Collections.Generic;
using MyJson;

public class BufConfig:VoBase
{
	public List<BufItem> list;

	public BufConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
if (list != null) {
	JsonNode_Array jsonNode_Array = new JsonNode_Array ();
	foreach (BufItem obj in list) {
		jsonNode_Array.Add(obj!=null?obj.Serialized():jsonNull());
	}
	jsonNode_Object ["list"] = jsonNode_Array;
}
else {
	// A null list is written as JSON null rather than an empty array, and reading that null leaves
	// the list untouched.
	jsonNode_Object ["list"] = jsonNull();
}
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
				JsonNode_Array jsonNode_Array = (JsonNode_Array)jsonNode_Object["list"];
				// A fresh list replaces any previous one; null array entries are dropped, shifting
				// later items down one index.
				list = new List<BufItem>();
				foreach (IJsonNode jsonNode in jsonNode_Array) {
					if (!jsonNode.IsNull()) {
						BufItem vo = new BufItem();
						vo.Unserialized(jsonNode as JsonNode_Object);
						list.Add(vo);
					}
				}
			}
	}
}
