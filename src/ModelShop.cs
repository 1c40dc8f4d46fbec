/*
 * Models shop entries read from a JSON-backed table. StaticShop builds one ModelShop per template
 * id and files it under the real-money or gem list. Each ModelShop reads its fields by key and
 * derives its cash type from whether the Cash field is non-zero. Price, info text and purchase
 * checks all follow from that cash type.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;



public class ModelShop : ModelBase<StaticShop>
{
	public OnRefresh eventOnRefresh;
	public enum ECashType
	{
		RMB = 1,
		Gem = 2,
	}
	public enum EItemType
	{
		Gem = 1,
		YXJ = 2,
		ResetCD = 3,
		AddDamageForSkill = 4,
		EatFood = 5,
		Gold = 6,
		RebornCoin = 7,
	}

	public string Iconres
	{
		get
		{
			return GetStr("Iconres");
		}
	}

	public string Name
	{
		get
		{
			return GetStr("Name");
		}
	}
	string Info
	{
		get
		{
			return GetStr("Info");
		}
	}
	public EItemType ItemType
	{
		get
		{
			// Gem-priced entries are treated as gold items; every other entry is treated as gems.
			if (CashType == ECashType.Gem)
			{
				return EItemType.Gold;
			}
			return EItemType.Gem;
		}
	}

	public BasicValue GoldValue
	{
		get
		{
			float factor = GetFloat("Value");
			// The Value field multiplies the coin drop taken from the level data, so a value of 2
			// gives twice that drop.
			BasicValue tVal = LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5();
			tVal *= factor;
			return tVal;
		}
	}
	public float FloatValue
	{
		get
		{
			return GetFloat("Value");
		}
	}
	public ECashType CashType
	{
		get
		{
			// Any non-zero Cash price marks a real-money item; zero falls back to gems.
			if (CashValue != 0)
			{
				return ECashType.RMB;
			}
			return ECashType.Gem;
		}
	}

	public int CashValue
	{
		get
		{
			return GetInt("Cash");
		}
	}
	public int GemValue
	{
		get
		{
			return GetInt("Diamond");
		}
	}
	public string productId
	{
		get
		{
			return GetStr("productId");
		}
	}

	public BasicValue GetCost()
	{
		int cost = CashValue;
		if (CashType == ECashType.Gem)
		{
			cost = GetGemCost();
		}
		return new BasicValue(cost);
	}
	public int GetGemCost()
	{
		return GemValue;
	}
	public string GetInfo()
	{
		string tVal = GetStr("Value");
		if (ItemType == EItemType.Gold)
		{
			tVal = GoldValue.ToString();
		}
		return tVal;
	}

	public void Refresh()
	{
		// Invokes the delegate directly, so at least one handler must be subscribed.
		eventOnRefresh();
	}

	public bool CanBuy(out string tip)
	{
		bool eb = false;
		tip = string.Empty;
		// Gem items need enough diamonds in the hero data; real-money items always pass this
		// check.
		if (CashType == ECashType.Gem)
		{
			eb = LocalString<HeroData, E_HeroAttribute>.instance.Diamond >= GetGemCost();
			if (!eb)
			{
				tip = "小红花不够";
			}
			else if (ItemType == EItemType.YXJ)
			{
				eb = LevelData.StageCount() > 1;
				if (!eb)
				{
					tip = "Stage次数已经上限";
				}
			}
		}
		else
		{
			eb = true;
		}
		return eb;
	}




	public delegate void OnRefresh();
}

public class StaticShop : StaticJson<StaticShop>
{
	public List<ModelShop> rmbItems = new List<ModelShop>();
	public List<ModelShop> gemItems = new List<ModelShop>();
	public List<ModelShop> allItems = new List<ModelShop>();
	protected override void ReadData()
	{
		base.ReadData();
		for (int i = 0; i < allID.Length; i++)
		{
			ModelShop t = new ModelShop();
			t.SetTemplateID(allID[i]);
			if (t.CashType == ModelShop.ECashType.RMB)
			{
				rmbItems.Add(t);
			}
			else
			{
				gemItems.Add(t);
			}
			allItems.Add(t);
		}
	}
}
