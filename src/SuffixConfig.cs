using System.Collections.Generic;
using MyJson;

/// <summary>
/// The units shown after 1000^1, 1000^2 ... (MapConfig/unit), in that order. list is an array.
/// </summary>
public class SuffixConfig:VoBase
{
	public SuffixItem[] list;

	public SuffixConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		// A null list is written as JSON null; null entries are written as null so positions stay.
		if (list != null) {
			JsonNode_Array jsonNode_Array = new JsonNode_Array ();
			foreach (SuffixItem obj in list) {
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
		// A missing or null key leaves list unchanged; null entries are skipped.
		if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
			JsonNode_Array jsonNode_Array = (JsonNode_Array)jsonNode_Object["list"];
			List<SuffixItem> tmp_list = new List<SuffixItem>();
			foreach (IJsonNode jsonNode in jsonNode_Array) {
				if (!jsonNode.IsNull()) {
					SuffixItem vo = new SuffixItem();
					vo.Unserialized(jsonNode as JsonNode_Object);
					tmp_list.Add(vo);
				}
			}
			list = tmp_list.ToArray();
		}
	}
}
