/*
 * Holds one car record of mixed numeric and string fields and converts it to and from a flat JSON
 * object whose keys equal the field names; Serialized and Unserialized visit the keys in different
 * orders, which has no effect because each key is handled on its own.
 */
using MyJson;

public class CarQuantitativeItem:VoBase
{
	public int id;
	
	public string name;
	
	public string unlock;
	
	public string price;
	
	public int lv;
	
	public int price_up;

	public string earn;
	
	public int cd;
	
	public int cd_down;

	public string earn_up;

	public string pic0;
	
	public string pic1;
	
	/// <summary>
	/// pic2 is numeric although pic0 and pic1 are strings, so it is written as a JSON number and
	/// must be read back from one.
	/// </summary>
	public int pic2;

	public int multiple;
	
	public int reducecost;

	public int unlockcar;
	
	public int unlocklv;

	public CarQuantitativeItem():base(){

	}

	/// <summary>
	/// Writes all seventeen fields, each once under its own name, on a new object so Add never
	/// meets an existing key.
	/// </summary>
	public override IJsonNode Serialized () {
		JsonNode_Object jsonNode_Object = new JsonNode_Object ();
jsonNode_Object.Add("id", new JsonNode_ValueNumber (id));

jsonNode_Object.Add("lv", new JsonNode_ValueNumber (lv));

jsonNode_Object.Add("multiple", new JsonNode_ValueNumber (multiple));

jsonNode_Object.Add("reducecost", new JsonNode_ValueNumber (reducecost));

jsonNode_Object.Add("pic0", new JsonNode_ValueString (pic0));

jsonNode_Object.Add("pic1", new JsonNode_ValueString (pic1));

jsonNode_Object.Add("pic2", new JsonNode_ValueNumber (pic2));

jsonNode_Object.Add("unlockcar", new JsonNode_ValueNumber (unlockcar));

jsonNode_Object.Add("name", new JsonNode_ValueString (name));

jsonNode_Object.Add("unlock", new JsonNode_ValueString (unlock));

jsonNode_Object.Add("price", new JsonNode_ValueString (price));

jsonNode_Object.Add("price_up", new JsonNode_ValueNumber (price_up));

jsonNode_Object.Add("earn", new JsonNode_ValueString (earn));

jsonNode_Object.Add("cd", new JsonNode_ValueNumber (cd));

jsonNode_Object.Add("cd_down", new JsonNode_ValueNumber (cd_down));

jsonNode_Object.Add("earn_up", new JsonNode_ValueString (earn_up));

jsonNode_Object.Add("unlocklv", new JsonNode_ValueNumber (unlocklv));
		return jsonNode_Object;
	}

	/// <summary>
	/// The json argument must be a JSON object: the as-cast yields null for any other node and the
	/// first ContainsKey call would then fail.
	/// </summary>
	public override void Unserialized (IJsonNode json) {
		JsonNode_Object jsonNode_Object = json as JsonNode_Object;
			if (jsonNode_Object.ContainsKey("id")&&!jsonNode_Object["id"].IsNull()) {
// Explicit casts throw InvalidCastException if the stored node is of another kind, for example
// price_up given as "10" in quotes; assigning the node to an int or string field depends on a
// conversion defined by the node type.
id = (JsonNode_ValueNumber)jsonNode_Object["id"];
			}
if (jsonNode_Object.ContainsKey("multiple")&&!jsonNode_Object["multiple"].IsNull()) {
multiple = (JsonNode_ValueNumber)jsonNode_Object["multiple"];
			}
if (jsonNode_Object.ContainsKey("reducecost")&&!jsonNode_Object["reducecost"].IsNull()) {
reducecost = (JsonNode_ValueNumber)jsonNode_Object["reducecost"];
			}
if (jsonNode_Object.ContainsKey("unlockcar")&&!jsonNode_Object["unlockcar"].IsNull()) {
unlockcar = (JsonNode_ValueNumber)jsonNode_Object["unlockcar"];
			}
if (jsonNode_Object.ContainsKey("lv")&&!jsonNode_Object["lv"].IsNull()) {
lv = (JsonNode_ValueNumber)jsonNode_Object["lv"];
			}
if (jsonNode_Object.ContainsKey("pic0")&&!jsonNode_Object["pic0"].IsNull()) {
// String fields follow the same rule: a key that is missing or null keeps the current value, null
// on a new instance, while a number where a string is expected fails the cast.
pic0 = (JsonNode_ValueString)jsonNode_Object["pic0"];
			}
if (jsonNode_Object.ContainsKey("pic2")&&!jsonNode_Object["pic2"].IsNull()) {
pic2 = (JsonNode_ValueNumber)jsonNode_Object["pic2"];
			}
if (jsonNode_Object.ContainsKey("pic1")&&!jsonNode_Object["pic1"].IsNull()) {
pic1 = (JsonNode_ValueString)jsonNode_Object["pic1"];
			}
if (jsonNode_Object.ContainsKey("name")&&!jsonNode_Object["name"].IsNull()) {
name = (JsonNode_ValueString)jsonNode_Object["name"];
			}
if (jsonNode_Object.ContainsKey("unlock")&&!jsonNode_Object["unlock"].IsNull()) {
unlock = (JsonNode_ValueString)jsonNode_Object["unlock"];
			}
if (jsonNode_Object.ContainsKey("earn_up")&&!jsonNode_Object["earn_up"].IsNull()) {
earn_up = (JsonNode_ValueString)jsonNode_Object["earn_up"];
			}
if (jsonNode_Object.ContainsKey("price")&&!jsonNode_Object["price"].IsNull()) {
price = (JsonNode_ValueString)jsonNode_Object["price"];
			}
if (jsonNode_Object.ContainsKey("price_up")&&!jsonNode_Object["price_up"].IsNull()) {
price_up = (JsonNode_ValueNumber)jsonNode_Object["price_up"];
			}
if (jsonNode_Object.ContainsKey("earn")&&!jsonNode_Object["earn"].IsNull()) {
earn = (JsonNode_ValueString)jsonNode_Object["earn"];
			}
if (jsonNode_Object.ContainsKey("cd")&&!jsonNode_Object["cd"].IsNull()) {
cd = (JsonNode_ValueNumber)jsonNode_Object["cd"];
			}
if (jsonNode_Object.ContainsKey("cd_down")&&!jsonNode_Object["cd_down"].IsNull()) {
cd_down = (JsonNode_ValueNumber)jsonNode_Object["cd_down"];
			}
if (jsonNode_Object.ContainsKey("unlocklv")&&!jsonNode_Object["unlocklv"].IsNull()) {
// unlocklv is read last but independently, so reordering these blocks does not change the result.
unlocklv = (JsonNode_ValueNumber)jsonNode_Object["unlocklv"];
			}
	}
}
