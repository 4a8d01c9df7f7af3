using System.Collections.Generic;
using MyJson;

/// <summary>
/// One map: its track, obstacles and scenery.
/// </summary>
public class MapItemConfig:VoBase
{
	/// <summary>
	/// The map's id.
	/// </summary>
	public int index;

	/// <summary>
	/// Picks the track textures.
	/// </summary>
	public int bgtype;

	/// <summary>
	/// Track pieces in driving order: the start first, the finish (ResIndex 9) last.
	/// </summary>
	public List<BuildConfigItem> list;

	/// <summary>
	/// Obstacles on the track.
	/// </summary>
	public List<BuildConfigItem> abslist;

	/// <summary>
	/// Scenery beside the track.
	/// </summary>
	public List<BuildConfigItem> decoratelist;

	public MapItemConfig():base(){

	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
		jsonNode_Object.Add("index", new JsonNode_ValueNumber (index));
		jsonNode_Object.Add("bgtype", new JsonNode_ValueNumber (bgtype));
		if (list != null) {
			JsonNode_Array jsonNode_list = new JsonNode_Array ();
			foreach (BuildConfigItem obj in list) {
				jsonNode_list.Add(obj!=null?obj.Serialized():jsonNull());
			}
			jsonNode_Object.Add("list", jsonNode_list);
		}
		else {
			jsonNode_Object.Add("list", jsonNull());
		}
		if (abslist != null) {
			JsonNode_Array jsonNode_abslist = new JsonNode_Array ();
			foreach (BuildConfigItem obj in abslist) {
				jsonNode_abslist.Add(obj!=null?obj.Serialized():jsonNull());
			}
			jsonNode_Object.Add("abslist", jsonNode_abslist);
		}
		else {
			jsonNode_Object.Add("abslist", jsonNull());
		}
		if (decoratelist != null) {
			JsonNode_Array jsonNode_decoratelist = new JsonNode_Array ();
			foreach (BuildConfigItem obj in decoratelist) {
				jsonNode_decoratelist.Add(obj!=null?obj.Serialized():jsonNull());
			}
			jsonNode_Object.Add("decoratelist", jsonNode_decoratelist);
		}
		else {
			jsonNode_Object.Add("decoratelist", jsonNull());
		}
		return jsonNode_Object;
	}

	/// <summary>
	/// A missing or null key leaves that field as it was. The json must be an object node.
	/// </summary>
	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
		if (jsonNode_Object.ContainsKey("index")&&!jsonNode_Object["index"].IsNull()) {
			index = (JsonNode_ValueNumber)jsonNode_Object["index"];
		}
		if (jsonNode_Object.ContainsKey("bgtype")&&!jsonNode_Object["bgtype"].IsNull()) {
			bgtype = (JsonNode_ValueNumber)jsonNode_Object["bgtype"];
		}
		if (jsonNode_Object.ContainsKey("list")&&!jsonNode_Object["list"].IsNull()) {
			JsonNode_Array jsonNode_list = (JsonNode_Array)jsonNode_Object["list"];
			list = new List<BuildConfigItem>();
			foreach (IJsonNode jsonNode in jsonNode_list) {
				// Null entries are skipped.
				if (!jsonNode.IsNull()) {
					BuildConfigItem vo = new BuildConfigItem();
					vo.Unserialized(jsonNode as JsonNode_Object);
					list.Add(vo);
				}
			}
		}
		if (jsonNode_Object.ContainsKey("abslist")&&!jsonNode_Object["abslist"].IsNull()) {
			JsonNode_Array jsonNode_abslist = (JsonNode_Array)jsonNode_Object["abslist"];
			abslist = new List<BuildConfigItem>();
			foreach (IJsonNode jsonNode in jsonNode_abslist) {
				// Null entries are skipped.
				if (!jsonNode.IsNull()) {
					BuildConfigItem vo = new BuildConfigItem();
					vo.Unserialized(jsonNode as JsonNode_Object);
					abslist.Add(vo);
				}
			}
		}
		if (jsonNode_Object.ContainsKey("decoratelist")&&!jsonNode_Object["decoratelist"].IsNull()) {
			JsonNode_Array jsonNode_decoratelist = (JsonNode_Array)jsonNode_Object["decoratelist"];
			decoratelist = new List<BuildConfigItem>();
			foreach (IJsonNode jsonNode in jsonNode_decoratelist) {
				// Null entries are skipped.
				if (!jsonNode.IsNull()) {
					BuildConfigItem vo = new BuildConfigItem();
					vo.Unserialized(jsonNode as JsonNode_Object);
					decoratelist.Add(vo);
				}
			}
		}
	}
}
