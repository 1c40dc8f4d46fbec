/*
 * Shows the gem and rebirth rewards and the roles tied to a building. A normal panel opens on
 * FloorData.eventOnHighBuildCount for that building and sets the static IsShowing flag until
 * BtnClose. A tip panel instead follows the next locked building, moving over its centre, and
 * hides once four are unlocked. Role entries are pooled child items that are reused and hidden
 * rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBuildAwardPanel : MonoBehaviour {

	[SerializeField]
	GameObject goParent;

	[SerializeField]
	Text txtGem;

	[SerializeField]
	Text txtReborn;

	[SerializeField]
	UIRoleItem prbItem;

	[SerializeField]
	GameObject roleParent;

	StaticFloorFound data
	{
		get {
			return StaticJson<StaticFloorFound>.Instance();
		}
	}

	void Start()
	{
		if(!IsTipPanel) {
			FloorData.eventOnHighBuildCount += Refresh;
		} else {
			FloorData.eventOnHighBuildCount += RefreshByTip;
			RefreshByTip();
		}
	}

	void OnDestroy()
	{
		// Removes the same handler that Start added, so IsTipPanel must not change in between.
		if(!IsTipPanel) {
			FloorData.eventOnHighBuildCount -= Refresh;
		} else {
			FloorData.eventOnHighBuildCount -= RefreshByTip;
		}
	}

	void RefreshByTip(int build)
	{
		RefreshByTip();
	}
	void RefreshByTip()
	{
		int unlockNum = ZenveRix.LocalString<FloorData, E_Floor>.instance.highUnlockBuildCount;
		if(unlockNum < 4)
		{
			Vector3 pos = transform.position;
			// The count of unlocked buildings is also the zero-based index of the next one;
			// Refresh takes it one-based.
			pos.x = FloorViewCtrl.instance.floorCreaters[unlockNum].centerX;
			transform.position = pos;
			Refresh(unlockNum + 1);
		}
		else {
			gameObject.SetActive(false);
		}
	}
	public void Refresh(int buildIndex)
	{
		goParent.SetActive(true);
		if(!IsTipPanel) {
			IsShowing = true;
		}
		if(txtGem) {
			// buildIndex is one-based here, and StaticFloorFound adds 1 back, so the row id read
			// is buildIndex.
			txtGem.text = data.GetDiamond(buildIndex-1) + string.Empty;
		}
		if(txtReborn) {
			txtReborn.text = data.GetReborn(buildIndex-1) + string.Empty;
		}

		List<ModelRole> roles = ZenveRix.LocalString<RoleData, ED_Role>.instance.dictBuildToModelRole[buildIndex];
		// Loops to the larger of the role and item counts, so items left over from a previous
		// building are hidden.
		for(int i = 0,len  = Mathf.Max(roles.Count, curList.Count); i < len;i++)
		{
			UIRoleItem prb = GetItem(i);
			if(i < roles.Count) {
				prb.ForceShow(roles[i]);
				prb.gameObject.SetActive(true);
			} else {
				prb.gameObject.SetActive(false);
			}
		}
	}

	List<UIRoleItem> curList = new List<UIRoleItem>();
	UIRoleItem GetItem(int index)
	{
		if(index < curList.Count) {
			return curList[index];
		} else  {
			// Creates the missing item and retries; each call adds one item, so the pool fills in
			// index order.
			UIRoleItem item = KMTools.AddChild(roleParent, prbItem);
			curList.Add(item);
			return GetItem(index);
		}
	}

	[SerializeField]
	Transform traGem;

	[SerializeField]
	Transform traReborn;

	public bool IsTipPanel;

	public void BtnClose()
	{
		goParent.SetActive(false);
		BtnSound.PlayBtnClick();
		IsShowing = false;
	}

	public static bool IsShowing = false;

	public void GetAward()
	{

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void KMDebug () {
		Debug.Log (" ---------KMDebug----------", gameObject);
		
	}
	
	public void KMEditor () {
		Debug.Log (" ---------KMEditor----------", gameObject);
		
	}
}
