/*
 * Defines save-data value objects that convert themselves to and from a JSON node tree. Each
 * Serialized builds a JsonNode_Object with one key per field. A null list or null nested object is
 * written as a JSON null. Each Unserialized reads that shape back and hands every nested object or
 * list element to the Unserialized of a fresh instance. PlayerConfig holds the whole player
 * record, keeps Coin as text, and nests CarQuantitativeItem, BufConfig and UseCar objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MyJson;
using System.IO.Compression;

/// <summary>
/// The flat, list-based form of the player record that goes to and from JSON; UsePlayConfig
/// converts it into keyed dictionaries and back.
/// </summary>
public class PlayerConfig:VoBase{
	public string Name;
	public int CaseIndex;
	public int CarIndex;
	public List<CarQuantitativeItem> buildConfig;
	public BufConfig bufConfig;
	public List<UseCar> CarList;
	public int Day;
	public string LeaveTime;
	public int LeaveCoinLv;
	/// <summary>
	/// Carried as text, and parsed into a BigInt by UsePlayConfig.Unserialized.
	/// </summary>
	public string Coin;

	public PlayerConfig(){
	}
	public override IJsonNode Serialized(){
		JsonNode_Object result = new JsonNode_Object();
		result["Name"] = new JsonNode_ValueString(Name);
		result["CaseIndex"] = new JsonNode_ValueNumber(CaseIndex);
		result["CarIndex"] = new JsonNode_ValueNumber(CarIndex);
		// A null list is written as a JSON null and an empty list as an empty array. Because
		// Unserialized skips null keys, the two cases stay distinct after a round trip into a
		// fresh instance.
		if(buildConfig!=null){
			JsonNode_Array jsonNode_buildConfig =  new JsonNode_Array();
			foreach(var item_buildConfig in buildConfig){
				// Null elements are written as JSON nulls so the array keeps the list's length,
				// but Unserialized drops them on the way back.
				jsonNode_buildConfig.Add(item_buildConfig != null?item_buildConfig.Serialized():jsonNull());
			}
			result["buildConfig"] = jsonNode_buildConfig;
		}else{
			result["buildConfig"] = jsonNull();
		}
		result["bufConfig"] = bufConfig != null?bufConfig.Serialized():jsonNull();
		if(CarList!=null){
			JsonNode_Array jsonNode_CarList =  new JsonNode_Array();
			foreach(var item_CarList in CarList){
				jsonNode_CarList.Add(item_CarList != null?item_CarList.Serialized():jsonNull());
			}
			result["CarList"] = jsonNode_CarList;
		}else{
			result["CarList"] = jsonNull();
		}
		result["Day"] = new JsonNode_ValueNumber(Day);
		result["LeaveTime"] = new JsonNode_ValueString(LeaveTime);
		result["LeaveCoinLv"] = new JsonNode_ValueNumber(LeaveCoinLv);
		result["Coin"] = new JsonNode_ValueString(Coin);
		return result;
	}
	/// <summary>
	/// A field is overwritten only when its key is present and not null; every other field keeps
	/// its current value. Reading into a fresh PlayerConfig therefore leaves missing ints at 0 and
	/// missing strings and lists at null.
	/// </summary>
	public override void Unserialized(IJsonNode json){
		// The input must be an object node: the as cast yields null for any other node, and the
		// first ContainsKey call would then throw.
		JsonNode_Object jsonNode = json as JsonNode_Object;
		if(jsonNode.ContainsKey("Name") && !jsonNode["Name"].IsNull()){
			Name = (jsonNode["Name"] as JsonNode_ValueString);
		}
		if(jsonNode.ContainsKey("CaseIndex") && !jsonNode["CaseIndex"].IsNull()){
			CaseIndex = (jsonNode["CaseIndex"] as JsonNode_ValueNumber);
		}
		if(jsonNode.ContainsKey("CarIndex") && !jsonNode["CarIndex"].IsNull()){
			CarIndex = (jsonNode["CarIndex"] as JsonNode_ValueNumber);
		}
		if(jsonNode.ContainsKey("buildConfig") && !jsonNode["buildConfig"].IsNull()){
			JsonNode_Array jsonNode_buildConfig = (jsonNode["buildConfig"] as JsonNode_Array);
			// The list is replaced rather than appended to, so calling Unserialized twice does not
			// duplicate entries.
			buildConfig = new List<CarQuantitativeItem>();
			foreach(IJsonNode item_buildConfig in jsonNode_buildConfig){
				// Null entries are skipped, so a saved array of [item, null, item] becomes a
				// two-item list and later items move to lower indices.
				if(!item_buildConfig.IsNull()){
					CarQuantitativeItem tmp_buildConfig = new CarQuantitativeItem();
					tmp_buildConfig.Unserialized(item_buildConfig as JsonNode_Object);
					buildConfig.Add(tmp_buildConfig);
				}
			}
		}
		if(jsonNode.ContainsKey("bufConfig") && !jsonNode["bufConfig"].IsNull()){
			BufConfig _bufConfig = new BufConfig();
			_bufConfig.Unserialized(jsonNode["bufConfig"] as JsonNode_Object);
			bufConfig = _bufConfig;
		}
		if(jsonNode.ContainsKey("CarList") && !jsonNode["CarList"].IsNull()){
			JsonNode_Array jsonNode_CarList = (jsonNode["CarList"] as JsonNode_Array);
			CarList = new List<UseCar>();
			foreach(IJsonNode item_CarList in jsonNode_CarList){
				if(!item_CarList.IsNull()){
					UseCar tmp_CarList = new UseCar();
					tmp_CarList.Unserialized(item_CarList as JsonNode_Object);
					CarList.Add(tmp_CarList);
				}
			}
		}
		if(jsonNode.ContainsKey("Day") && !jsonNode["Day"].IsNull()){
			Day = (jsonNode["Day"] as JsonNode_ValueNumber);
		}
		if(jsonNode.ContainsKey("LeaveTime") && !jsonNode["LeaveTime"].IsNull()){
			LeaveTime = (jsonNode["LeaveTime"] as JsonNode_ValueString);
		}
		if(jsonNode.ContainsKey("LeaveCoinLv") && !jsonNode["LeaveCoinLv"].IsNull()){
			LeaveCoinLv = (jsonNode["LeaveCoinLv"] as JsonNode_ValueNumber);
		}
		if(jsonNode.ContainsKey("Coin") && !jsonNode["Coin"].IsNull()){
			Coin = (jsonNode["Coin"] as JsonNode_ValueString);
		}
	}
}

/// <summary>
/// Holds a single car index; the one-argument constructor lets callers create CarList entries
/// directly.
/// </summary>
public class UseCar:VoBase{
	public int CarIndex;


	public UseCar(){
	}
	public UseCar(int carindex){
		CarIndex = carindex;
	}
	public override IJsonNode Serialized(){
		JsonNode_Object result = new JsonNode_Object();
		result["CarIndex"] = new JsonNode_ValueNumber(CarIndex);
		return result;
	}
	public override void Unserialized(IJsonNode json){
		JsonNode_Object jsonNode = json as JsonNode_Object;
		if(jsonNode.ContainsKey("CarIndex") && !jsonNode["CarIndex"].IsNull()){
			CarIndex = (jsonNode["CarIndex"] as JsonNode_ValueNumber);
		}
	}
}

/// <summary>
/// Holds the same list-of-items shape as PlayerConfig.buildConfig, stored under the key "list" in
/// its own object.
/// </summary>
public class CarQuantitativeConfig:VoBase{
	public List<CarQuantitativeItem> list;

	public CarQuantitativeConfig(){
	}
	public override IJsonNode Serialized(){
		JsonNode_Object result = new JsonNode_Object();
		if(list!=null){
			JsonNode_Array jsonNode_list =  new JsonNode_Array();
			foreach(var item_list in list){
				jsonNode_list.Add(item_list != null?item_list.Serialized():jsonNull());
			}
			result["list"] = jsonNode_list;
		}else{
			result["list"] = jsonNull();
		}
		return result;
	}
	public override void Unserialized(IJsonNode json){
		JsonNode_Object jsonNode = json as JsonNode_Object;
		if(jsonNode.ContainsKey("list") && !jsonNode["list"].IsNull()){
			JsonNode_Array jsonNode_list = (jsonNode["list"] as JsonNode_Array);
			list = new List<CarQuantitativeItem>();
			foreach(IJsonNode item_list in jsonNode_list){
				if(!item_list.IsNull()){
					CarQuantitativeItem tmp_list = new CarQuantitativeItem();
					tmp_list.Unserialized(item_list as JsonNode_Object);
					list.Add(tmp_list);
				}
			}
		}
	}
}
