/*
 * Wraps a list of SponsorItem records, converting it to and from a JSON object with one "list" key
 * and delegating each element to SponsorItem.
 */
using System.Collections.Generic;
using MyJson;

public class SponsorConfig:VoBase
{
	public List<SponsorItem> list;

	public SponsorConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
if (list != null) {
	JsonNode_Array jsonNode_Array = new JsonNode_Array ();
	foreach (SponsorItem obj in list) {
		// Null items become JSON nulls so positions stay aligned; on reading, those nulls are
		// skipped rather than restored.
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
			// Without a non-null "list" key the method returns leaving list as it was, possibly
			// null.
			if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
				JsonNode_Array jsonNode_Array = (JsonNode_Array)jsonNode_Object["list"];
				list = new List<SponsorItem>();
				foreach (IJsonNode jsonNode in jsonNode_Array) {
					if (!jsonNode.IsNull()) {
						SponsorItem vo = new SponsorItem();
						vo.Unserialized(jsonNode as JsonNode_Object);
						list.Add(vo);
					}
				}
			}
	}
}
