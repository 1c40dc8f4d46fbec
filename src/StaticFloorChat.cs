/*
 * Loads every chat row into a ModelFloorChat once. It then serves per-floor lists by taking nine
 * consecutive entries from a start position and filtering them by the row's type column: type 1
 * for main-character lines, type 0 for NPC lines, and anything but -1 for the general list.
 */
using UnityEngine;
using System.Collections.Generic;
public class StaticFloorChat: StaticJson<StaticFloorChat>
{
	public StaticFloorChat()
	{	
	}

	const int Char_Count_Per_Floor = 9;

	List<ModelFloorChat> allModelChat = new List<ModelFloorChat>();

	protected override void ReadData()
	{ 
		base.ReadData();
		for (int i = 0; i < allID.Length; i++) {
			allModelChat.Add(new ModelFloorChat(allID[i]));
		}
	}

	public List<ModelFloorChat> GetListChat(int chatStartId)
	{
		List<ModelFloorChat> listChat = new List<ModelFloorChat> ();
		
		// chatStartId is a position in allModelChat, not a row id, and start + 9 must not exceed
		// the number of rows.
		for (int i = chatStartId, len = chatStartId + Char_Count_Per_Floor; i < len; i++) {
			if(allModelChat[i].Type != -1){
				listChat.Add(allModelChat[i]);
			}
		}
		
		return listChat;
	}

	/// <summary>
	/// 这个楼层只有主角的聊天
	/// </summary>
	/// <returns>The list main.</returns>
	/// <param name="chatStartId">Chat start identifier.</param>
	public List<ModelFloorChat> GetListMain(int chatStartId)
	{
		List<ModelFloorChat> listChat = new List<ModelFloorChat> ();
		
		for (int i = chatStartId, len = chatStartId + Char_Count_Per_Floor; i < len; i++) {
			if(allModelChat[i].Type == 1){
				listChat.Add(allModelChat[i]);
			}
		}
		
		return listChat;
	}

	/// <summary>
	/// 这个楼层只有npc的聊天
	/// </summary>
	/// <returns>The list main.</returns>
	/// <param name="chatStartId">chatStartId.</param>
	public List<ModelFloorChat> GetListNpc(int chatStartId)
	{
		List<ModelFloorChat> listChat = new List<ModelFloorChat> ();
		
		for (int i = chatStartId, len = chatStartId + Char_Count_Per_Floor; i < len; i++) {
			if(allModelChat[i].Type == 0){
				listChat.Add(allModelChat[i]);
			}
		}
		
		return listChat;
	}
}

public class ModelFloorChat:ModelBase<StaticFloorChat>
{
	public ModelFloorChat (int id)
	{
		SetTemplateID(id);
	}

	/// <summary>
	///	聊天方式 0-中间，1-左，2-右
	/// </summary>
	public int Type {
		get {
			return GetInt("type");
		}
	}
	public string Text {
		get {
			return GetStr ("text");
		}
	}
}
