/*
 * This is the working, dictionary-keyed form of the player record, converted from and back to
 * PlayerConfig for JSON storage. Unserialized indexes build items by id, buffs by BufId and cars
 * by CarIndex, and parses Coin into a BigInt. Serialized flattens the dictionaries back into lists
 * and writes Coin as text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MyJson;
using System.IO.Compression;


public class UsePlayConfig{
	public string Name;
	public int CaseIndex;
	public int CarIndex;
	public Dictionary<int,CarQuantitativeItem> buildConfig;
	public Dictionary<int,BufItem> bufConfig;
	public Dictionary<int,UseCar> CarList;
	public int Day;
	public string LeaveTime;
	public int LeaveCoinLv;
	public BigInt Coin;



	public UsePlayConfig(){
	}

	/// <summary>
	/// playerConfig.buildConfig, bufConfig, bufConfig.list and CarList must all be non-null.
	/// Dictionary.Add throws on a repeated key, so two build items with id 5 stop the conversion
	/// with an ArgumentException.
	/// </summary>
	public void Unserialized(PlayerConfig playerConfig){
		Name = playerConfig.Name;
		CaseIndex = playerConfig.CaseIndex;
		CarIndex = playerConfig.CarIndex;
		buildConfig = new Dictionary<int, CarQuantitativeItem>();
		for(int i = 0;i < playerConfig.buildConfig.Count;i++){
			buildConfig.Add(playerConfig.buildConfig[i].id, playerConfig.buildConfig[i]);
		}
		bufConfig = new Dictionary<int, BufItem>();
		for(int i = 0;i < playerConfig.bufConfig.list.Count;i++){
			bufConfig.Add(playerConfig.bufConfig.list[i].BufId, playerConfig.bufConfig.list[i]);
		}
		CarList = new Dictionary<int, UseCar>();
		for(int i = 0;i < playerConfig.CarList.Count;i++){
			CarList.Add(playerConfig.CarList[i].CarIndex,playerConfig.CarList[i]);
		}
		Day = playerConfig.Day;
		LeaveTime = playerConfig.LeaveTime;
		LeaveCoinLv = playerConfig.LeaveCoinLv;
		// Coin must hold text that the BigInt constructor can parse.
		Coin = new BigInt(playerConfig.Coin);
	}
	//序列化
	public PlayerConfig Serialized(){
		PlayerConfig result = new PlayerConfig();
		result.Name = Name;
		result.CaseIndex = CaseIndex;
		result.CarIndex = CarIndex;
		result.buildConfig = new List<CarQuantitativeItem>();
		// The lists are rebuilt from the dictionary values, so their order follows the
		// dictionary's enumeration order rather than the order in which they were loaded.
		foreach(var item in buildConfig){
			result.buildConfig.Add(item.Value);
		}
		result.bufConfig = new BufConfig();
		result.bufConfig.list = new List<BufItem>();
		foreach(var item in bufConfig){
			result.bufConfig.list.Add(item.Value);
		}
		result.CarList = new List<UseCar>();
		foreach(var item in CarList){
			result.CarList.Add(item.Value);
		}
		result.Day = Day;
		result.LeaveTime = LeaveTime;
		result.LeaveCoinLv = LeaveCoinLv;
		// The BigInt is turned back into text so the Coin field of PlayerConfig can be saved as a
		// JSON string.
		result.Coin = Coin.SetToString();
		return result;
	}
}
