using System.Collections.Generic;
using MyJson;

/// <summary>
/// One mapres file (MapConfig/mapres1 to mapres5): its maps, each kept as JSON text.
/// </summary>
public class MainExcTextList:VoBase
{
	public List<MainExcTextItem> list;

	public MainExcTextList():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		// A null list is written as JSON null; null entries are written as null so positions stay.
		if (list != null) {
			JsonNode_Array jsonNode_Array = new JsonNode_Array ();
			foreach (MainExcTextItem obj in list) {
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
			List<MainExcTextItem> tmp_list = new List<MainExcTextItem>();
			foreach (IJsonNode jsonNode in jsonNode_Array) {
				if (!jsonNode.IsNull()) {
					MainExcTextItem vo = new MainExcTextItem();
					vo.Unserialized(jsonNode as JsonNode_Object);
					tmp_list.Add(vo);
				}
			}
			list = tmp_list;
		}
	}
}
