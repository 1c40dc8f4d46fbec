/*
 * Loads box-content rows and keeps one model per template id. GetModel searches that list linearly
 * and returns null for an unknown id, while GetName and GetResName read fields from the table by
 * id.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;


public class StaticShopBoxContent : StaticJson<StaticShopBoxContent>
{
	public List<ModelShopBoxContent> listModel = new List<ModelShopBoxContent>();
	protected override void ReadData()
	{
		base.ReadData();
		for (int i = 0; i < allID.Length; i++)
		{
			listModel.Add(new ModelShopBoxContent(allID[i]));
		}
	}
	public ModelShopBoxContent GetModel(int id)
	{
		for (int i = 0; i < listModel.Count; i++)
		{
			if (id == listModel[i].templateID)
				return listModel[i];
		}
		return null;
	}
	public string GetName(int id)
	{
		return GetStr(id, "name");
	}
	public string GetResName(int id)
	{
		return GetStr(id, "iconres");
	}
}
