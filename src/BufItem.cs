/*
 * Stores one timed numeric effect tied to a building, with its required and elapsed time, type and
 * multiplier, and copies each field to and from a flat JSON object of numbers keyed by the field
 * names.
 */
using System;
using MyJson;

/// <summary>
/// 数值buf
/// </summary>
public class BufItem:VoBase
{
	/// <summary>
	/// 计时器ID
	/// </summary>
	public int BufId;

	/// <summary>
	/// 建筑ID
	/// </summary>
	public int BuildId;

	/// <summary>
	/// 需求时间
	/// </summary>
	public float NeedTime;

	/// <summary>
	/// 使用时间
	/// </summary>
	public float UseTime;
	
	/// <summary>
	/// 类型,1:定时收取数值,2:改变数值倍率
	/// </summary>
	public  int Type;

	/// <summary>
	/// 倍数
	/// </summary>
	public  int Multiple;

	public BufItem():base(){

	}

	/// <summary>
	/// needtime and usetime arrive as int and are widened into the float fields, so fractional
	/// times can only be set by assigning the fields or through Unserialized; arguments follow the
	/// field order.
	/// </summary>
	public BufItem(int bufid, int buildid, int needtime, int usetime, int type, int multiple)
	{
		this.BufId=bufid;
		this.BuildId=buildid;
		this.NeedTime=needtime;
		this.UseTime=usetime;
		this.Type=type;
		this.Multiple = multiple;
	}

	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
jsonNode_Object.Add("BufId", new JsonNode_ValueNumber (BufId));

jsonNode_Object.Add("BuildId", new JsonNode_ValueNumber (BuildId));

// NeedTime and UseTime are floats, so a value such as 2.5 is written as a JSON number and read
// back whole.
jsonNode_Object.Add("NeedTime", new JsonNode_ValueNumber (NeedTime));

jsonNode_Object.Add("UseTime", new JsonNode_ValueNumber (UseTime));

jsonNode_Object.Add("Type", new JsonNode_ValueNumber (Type));

jsonNode_Object.Add("Multiple", new JsonNode_ValueNumber (Multiple));
		return jsonNode_Object;
	}

	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			// Each key is read only when present and non-null; a missing key keeps the field's
			// current value, which on a new instance is 0.
			if (jsonNode_Object.ContainsKey("BufId")&&!jsonNode_Object["BufId"].IsNull()) {
BufId = (JsonNode_ValueNumber)jsonNode_Object["BufId"];
			}
if (jsonNode_Object.ContainsKey("BuildId")&&!jsonNode_Object["BuildId"].IsNull()) {
BuildId = (JsonNode_ValueNumber)jsonNode_Object["BuildId"];
			}
if (jsonNode_Object.ContainsKey("NeedTime")&&!jsonNode_Object["NeedTime"].IsNull()) {
NeedTime = (JsonNode_ValueNumber)jsonNode_Object["NeedTime"];
			}
if (jsonNode_Object.ContainsKey("UseTime")&&!jsonNode_Object["UseTime"].IsNull()) {
UseTime = (JsonNode_ValueNumber)jsonNode_Object["UseTime"];
			}
if (jsonNode_Object.ContainsKey("Type")&&!jsonNode_Object["Type"].IsNull()) {
// Type and Multiple are read like the other numbers; nothing here checks that Type is 1 or 2.
Type = (JsonNode_ValueNumber)jsonNode_Object["Type"];
			}
if (jsonNode_Object.ContainsKey("Multiple")&&!jsonNode_Object["Multiple"].IsNull()) {
Multiple = (JsonNode_ValueNumber)jsonNode_Object["Multiple"];
			}
	}
}
