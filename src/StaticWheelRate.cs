/*
 * Loads wheel entries from a JSON table into ModelPassiveSkillWheel objects and picks among them
 * with weights taken from each entry's rare column. Each model wraps a ModelPassiveSkill whose
 * strength is value1 scaled by the wheel production buff. RefreshAllSkills pushes changes in that
 * buff into skills already active in BuffModelManager.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZenveRix;
public class StaticPassiveSkillWheel : StaticJson<StaticPassiveSkillWheel>
{
	private int rareSum;

	private float[] odds;
	private List<ModelPassiveSkillWheel> models=new List<ModelPassiveSkillWheel>();
	protected override void ReadData()
	{
		base.ReadData();
		for (int i = 0; i < allID.Length; i++)
		{
			ModelPassiveSkillWheel m = new ModelPassiveSkillWheel(allID[i]);
			rareSum += m.rare;
			models.Add(m);
		}
		odds = new float[allID.Length];
		for (int i = 0; i < models.Count; i++)
		{
			// Weights become percentages of the sum, so rare values 1 and 3 give odds of 25 and
			// 75. The odds array index matches the models index, which GetWheelSkill() relies on.
			odds[i] = models[i].rare * 1.0f / rareSum * 100;
		}
	}

	public ModelPassiveSkillWheel GetWheelSkill(){
		return models[KMTools.Odds(odds)];
	}
	public ModelPassiveSkillWheel GetWheelSkill(string resName){
		for (int i = 0; i < models.Count; i++) {
			if (models [i].milkRes == resName) {
				return models [i];
			}
		}
		return null;
	}
	public ModelPassiveSkillWheel GetWheelSkill(int id){
		for (int i = 0; i < models.Count; i++) {
			if (models [i].templateID == id) {
				return models [i];
			}
		}
		return null;
	}

	public int GetFactorPer(int id){
		int per = GetInt (id, "value1");
		return per;
	}
	public string GetDesc(int id){
		// Tier label: id 1 is beginner, id 2 is intermediate, and any other id is advanced.
		if (id == 1) {
			return "初级";
		}
		if (id == 2) {
			return "中级";
		}
		return "高级";
	}
	public int GetRandomId(){return allID[UnityEngine.Random.Range(0,allID.Length)];}
	public void RefreshAllSkills(){
		foreach (var item in models) {
			item.RefreshSkillValue();
		}
	}
}

public class ModelPassiveSkillWheel : ModelBase<StaticPassiveSkillWheel>
{
	public ModelPassiveSkill skill;
	public ModelPassiveSkillWheel(int id)
	{
		SetTemplateID(id);
		skill = new ModelPassiveSkill(GetInt("skillid1"), value);
		if (iconres != "0") {
			skill.SetIconRes (iconres);
		} else {
			skill.SetIconToDefault ();
		}
	}
	private string iconres{ get { return GetStr ("incon_res"); } }
	public string milkRes{ get { return GetStr ("milk_res"); } }
	public void RefreshSkillValue()
	{
		// For an active skill only the difference is added, which keeps the skill and the buff
		// manager in step: a value of 30 with an addValue of 20 adds 10 to both.
		if (BuffModelManager.ContainSkill(skill))
		{
			float _curValue = value;
			float _addValue = skill.addValue;
			if (_curValue != _addValue)
			{
				float _nextValue = _curValue - _addValue;
				skill.AddValue(_nextValue);
				BuffModelManager.AddValueToPassiveSkill(skill, _nextValue);
			}
		}
		else
		{
			skill.SetValue(value);
		}
	}
	public string Info { get { return GetStr("info"); } }
	public int rare{ get { return GetInt("rare"); } }
	public float value { get { return GetFloat("value1")*(1+BuffModelManager.GetValue(BuffType.转盘提升的产能)); } }
	public string SkillDesc{get{return skill.GetDesc();}}
	/// <summary>
	/// A value of 50 shows as "1.5x".
	/// </summary>
	public string ShowValue{get{return (value+100)/100+"x";}}
	public int time { get { return GetInt("time"); } }
	
}
