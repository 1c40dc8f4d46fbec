/*
 * Drives the scene view of one ordinary floor. Init binds the view to a ModelFloor, loads the
 * floor sprite, frame sprite and decor from Resources, and subscribes Refresh and UpdateAtkTime to
 * the model's events, unsubscribing from any earlier model first so a reused view follows only one
 * model. Refresh redraws the skill icons, the role and quality badges, the case overlay and the
 * attack-bar style. UpdateAtkTime resizes the attack bar and also runs the chat timer shared by
 * the floor role and its NPCs. Upgrade buttons call FloorManager, and a quick double tap or force
 * touch opens extra upgrade controls that close after two idle seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class FloorView_Normal : FloorView_Base
{

    public Transform btnUpgrade,btnSetRole;

    /// <summary>
    /// Time.time of the last click counted while the extra controls were closed; two clicks less
    /// than 0.5 s apart count as a double tap.
    /// </summary>
    private float lastClickTime = 0;

    /// <summary>
    /// True while the extra upgrade controls are shown; it stops a second hide coroutine from
    /// starting.
    /// </summary>
    [DisableEdit]public bool isShowLvUp = false;
    /// <summary>
    /// Seconds left before the extra upgrade controls close; each click while they are open puts it
    /// back to 2.
    /// </summary>
    private float waitTimeHideLvUp = 0;
	

    #region 子物体显示控制

    [SerializeField]
    protected SpriteRenderer sprFloor;
    [SerializeField]
    protected SpriteRenderer sprFloorFrame;
    /// <summary>
    /// Only when this is set does the view spawn and place an animated role; with it off, the icon
    /// and quality badges still follow the model's role.
    /// </summary>
    [SerializeField] private bool hasRole = false;//这层有人
    [SerializeField]
    private SpriteRenderer sprHasRole;
    [SerializeField] private SpriteRenderer sprQua1;        
    [SerializeField] private SpriteRenderer sprQua2;   
    [SerializeField] private SpriteRenderer sprQua3;   
    [SerializeField]
    private SpriteRenderer sprNonRole;

    [SerializeField]
    SpriteRenderer sprAtkTime, sprAtkTimeBackGround;
    [SerializeField]
    Sprite sNormal, sNormalBg, sSlow, sSlowBg;//进度条背景
    /// <summary>
    /// Full width of the attack bar; UpdateAtkTime scales it by the share of attack time that is
    /// left.
    /// </summary>
    [SerializeField]
    private float sumWeightAtkTime = 0;
    [SerializeField]
    SpriteRenderer[] sprsSkill;

    /// <summary>
    /// Parent for the loaded floor decor and the spawned role, exposed as ParentView.
    /// </summary>
    [SerializeField]
    private GameObject goMoveParent;

    #endregion

    /// <summary>
    /// Case view made by FloorViewCtrl while the model has a case; null means none is shown, which
    /// lets RefreshCase create or remove it only once per change.
    /// </summary>
    private FloorViewCase fvCase = null;

    /// <summary>
    /// 所有详细信息显示，包括描述、数值等
    /// </summary>
    public FloorViewDetail detail;

    /// <summary>
    /// Decor instance loaded once per view; later Init calls keep it because they only load when
    /// this is null.
    /// </summary>
    protected GameObject floorObjs = null;//相应的楼层

    /// <summary>
    /// 一直显示的ui
    /// </summary>
    [SerializeField] private GameObject uiParent;
    [SerializeField]
    private FloorView_Npc npcCtrl; //Npc控制

    public GameObject ParentView { get { return goMoveParent; } }

    public Anim_FloorRole animRole { get; private set; }

    /// <summary>
    /// Last NPC that spoke; it is left out of the next pick, so when it is the only idle NPC nobody
    /// speaks that round.
    /// </summary>
    private Npc_AnimCtrl preDialogNpc = null;
    /// <summary>
    /// Bubble this floor holds; while it is set, UpdateAtkTime does not count toward a new line.
    /// </summary>
    private FloorDialog dialog = null;
    private float waitDialogTime = 0;
    /// <summary>
    /// Counts chat rounds; the floor role may speak only on round 0.
    /// </summary>
    private int npcDialogCount = 0;
	public Vector3 RoleLocalPos { get {
		// Looked up by templateID minus 1, so template 1 uses the first entry of parentsRole.
		return FloorViewCtrl.instance.parentsRole [model.templateID - 1].localPosition;
	} }

    [SerializeField]
    private Floor_UpgradeSkillEffect efUpgradeSkill;

    public FloorView_Npc NpcCtrl { get { return npcCtrl;} }

	void Start () {
		
	}

	void OnDestroy()
	{
		// Removes the handlers so the model no longer calls into a destroyed view.
		if (model != null)
		{
			model.eventOnRefresh -= Refresh;
			model.eventOnAtkTime -= UpdateAtkTime;
		}	
	}

	

    public override void Init(ModelFloor m)
    {
		// Handlers for the previous model are removed before base.Init replaces it; without this
		// the old model would keep redrawing this view.
		if (model != null)
		{
			model.eventOnRefresh -= Refresh;
			model.eventOnAtkTime -= UpdateAtkTime;	
		}
		
        base.Init(m);
        if(m != null)
        {           
            if(sprFloor)
            {                
                Sprite newSpr = Resources.Load( m.modelRes.ResPath,typeof(Sprite)) as Sprite;
                // A sprite missing from Resources falls back to the shared default in
                // FloorViewCtrl instead of leaving the renderer empty.
                if(newSpr == null)
                {       
                    newSpr = FloorViewCtrl.instance.sprDefaultFloor;
                }
                sprFloor.sprite = newSpr;
            }

            if( sprFloorFrame )
            {
                Sprite newSpr = Resources.Load( m.modelRes.ResPathFrame,typeof(Sprite)) as Sprite;
                if(newSpr == null)
                {
                    newSpr = FloorViewCtrl.instance.sprDefaultFloorFrame;
                }
                sprFloorFrame.sprite = newSpr;
            }


            
			if (floorObjs == null)
			{
				// The path comes from the template ID, so template 3 loads FloorObjs/3F; if
				// nothing is found the floor has no decor.
				GameObject go = Resources.Load("FloorObjs/" + m.modelRes.templateID + "F", typeof(GameObject)) as GameObject;
				if (go != null)
					floorObjs = KMTools.AddGameObj(goMoveParent, go, false, false);
			}
            
            
        }

        // Reborn deactivates the view, so this shows a reused view again.
        gameObject.SetActive(true);

        model.eventOnRefresh += Refresh;
        model.eventOnAtkTime += UpdateAtkTime;

        npcCtrl.curFloor = this;

        // Adding a handler does not call it, so the first full redraw is run directly.
        Refresh(m);
        // NPCs are set up again only when the floor has no active case.
        if(!model.HasCase())
        {
            npcCtrl.ReInit();
        }

        // The first line waits a random time between dialogStartDisMinTime and
        // dialogStartDisMaxTime; later gaps use the dialogDis values.
        waitDialogTime = UnityEngine.Random.Range(GlobalParms.GetFloat("dialogStartDisMinTime"), GlobalParms.GetFloat("dialogStartDisMaxTime"));
    }


    /// <summary>
    /// 刷新楼层显示
    /// </summary>
    /// <param name="m"></param>
    protected void Refresh(ModelFloor m)
    {
        name = m.modelRes.Name;

        detail.Refresh(m);

        // floor skill refresh
        for (int i = 0; i < sprsSkill.Length; ++i)
        {            
            // Icon i shows when curLockIndex is greater than i, so curLockIndex 2 shows the first
            // two icons and 0 shows none.
            sprsSkill[i].enabled = (m.curLockIndex > i);
        }

        // role refresh
        RefreshRole();


        // case refresh
        RefreshCase();



        // Floors with HasManAtk use the normal bar sprites, all others the slow pair.
        if(m.HasManAtk())
        {
            sprAtkTime.sprite = sNormal;
            sprAtkTimeBackGround.sprite = sNormalBg;
        }
        else
        {
            sprAtkTime.sprite = sSlow;
            sprAtkTimeBackGround.sprite = sSlowBg;
        }



    }

    /// <summary>
    /// 刷新角色显示
    /// </summary>
    public void RefreshRole()
    {
        var curFloorModel = model;
        ModelRole curRole = curFloorModel.modelRole;
		// Diagnostic only: when floor 1 has no role, it logs the total and owned role counts and
		// the floor of every owned role whose attribution is not -1; nothing on screen changes.
		if (curFloorModel.templateID == 1 && curRole == null) {
            string str = "----第一层人物为空";
            var allRoles = ZenveRix.LocalString<RoleData, ED_Role>.instance.allRoles;
            str += "\n角色数量总量为；" + allRoles.Count;
            var hasRoles = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles;
            str += "\n拥有的角色数量为：" + hasRoles.Count;

            for(int i=0;i<hasRoles.Count;i++)
            {
                var cur = hasRoles[i];
                if(cur.attribution != -1)
                {
                    str += "\n" + cur.roleName  + " 在第" +cur.modelFloor.templateID +"层";
                }
            }
            Debug.Log(str);

        }

        // With hasRole set, the animated role is created on first need and reused, and Init runs
        // on every refresh so it picks up the current role.
        if (hasRole)
		{
			if (curRole != null)
			{
				if (animRole == null)
				{
                    animRole = KMTools.AddChild<Anim_FloorRole>(goMoveParent, ZenveRix.ResourcesInstance<ResDancerSprite>.instance.roleForFloor);
				}
				
				animRole.transform.localPosition = RoleLocalPos;
				animRole.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				animRole.gameObject.SetActive(true);
				animRole.Init(this);
			}
			else
			{
				// The role is hidden and silenced, not destroyed, so a later role reuses the same
				// instance.
				if (animRole)
				{
					animRole.gameObject.SetActive(false);
					animRole.StopDialog();
				}
			}
		}
		else {
			// Without hasRole the instance is only silenced, not hidden.
			if (animRole) {
				animRole.StopDialog ();
			}
		}

        // The icon and badges follow the model's role whatever hasRole says; at most one badge is
        // on, the one matching quality 1, 2 or 3, and any other quality shows none.
        bool curViewStateIsHasRole = (curRole != null); 

        if( sprHasRole )
        {
            sprHasRole.enabled = curViewStateIsHasRole;
			if (curViewStateIsHasRole)
			{
				sprHasRole.sprite = curRole.sprIcon;
			}
        }
            

        if( sprNonRole )
        {
            sprNonRole.enabled = !curViewStateIsHasRole;
        }


        if( curViewStateIsHasRole )
        {
            if(sprQua1)
            {
                sprQua1.enabled = curRole.quality == 1;
            }


            if(sprQua2)
            {
                sprQua2.enabled = curRole.quality == 2;
            }

            if(sprQua3)
            {
                sprQua3.enabled = curRole.quality == 3;
            }
        }
        else
        {
            if(sprQua1)
            {
                sprQua1.enabled = false;
            }

            if(sprQua2)
            {
                sprQua2.enabled = false;
            }

            if(sprQua3)
            {
                sprQua3.enabled = false;
            }
        } 
    }

    /// <summary>
    /// Shows the case view and hides the always-on UI while the model has a case, and does the
    /// reverse otherwise; the fvCase null check makes each change happen once.
    /// </summary>
    private void RefreshCase()
    {
        ModelFloor curFloorModel = model;
        if(!curFloorModel.HasCase())
        {
            if(fvCase != null)
            {
                fvCase.Remove();
                fvCase = null;

				if (animRole)
				{
					// Removing the case also clears the role's expression set when the case
					// appeared.
					animRole.HideExpression();
				}
            }

            if(!uiParent.activeSelf)
            {
                uiParent.SetActive(true);
            }
        }
        else
        {
            if(fvCase == null)
            {
                // A new case hides the current bubble, and the role reacts by case index: 1 and 2
                // show Loss, 3 and 4 show Anger, and any other index leaves the expression as it
                // is.
                fvCase = FloorViewCtrl.instance.ShowFloorCase(this);
                HideDialog();
                Anim_FloorRole role = animRole;
                if(role)
                {
                    switch(curFloorModel.curCaseIndex)
                    {
                        case 1:
                        case 2:
                            role.ShowExpresssion(ExpressionMain.Loss);
                        break;
                        
                        case 3:
                        case 4:
                            role.ShowExpresssion(ExpressionMain.Anger);
                        break;
                    }
                }
            }

            if(uiParent.activeSelf)
            {
                uiParent.SetActive(false);
            }
        }

        // Runs on every refresh, with or without a case.
        npcCtrl.RefreshCrisis();
    }



    /// <summary>
    /// 解锁技能的指定操作
    /// </summary>
    public void BtnUnlockSkill()
    {
        // The effect text and double-tap tracking run only when FloorManager reports the unlock
        // worked.
        if( Singleton<FloorManager>.instance.UnlockSkill(model) )
        {
            if (efUpgradeSkill)
            {
                efUpgradeSkill.Play(model.skillCtrl.GetPreSkillDesc());
            }
            OnClickButton();
        }
    }

    /// <summary>
    /// Buys one level; the 10 and 100 versions differ only in the count passed to LevelUp, and each
    /// counts toward a double tap only on success.
    /// </summary>
    public void BtnUpgrade()
    {
        if( Singleton<FloorManager>.instance.LevelUp(model,1) )
        {
            OnClickButton();
        }
    }

    public void BtnUpgrade10()
    {
        if( Singleton<FloorManager>.instance.LevelUp(model,10) )
        {
            OnClickButton();
        }
    }

    public void BtnUpgrade100()
    {
        if( Singleton<FloorManager>.instance.LevelUp(model,100) )
        {
            OnClickButton();
        }
    }

    public void BtnOpenDetail()
    {
        FloorViewCtrl.instance.BtnOpenDetail(model);

        BtnSound.PlayBtnClick();
    }

    /// <summary>
    /// 解锁楼层的指定操作
    /// </summary>
    public void BtnUnlockFloor()
    {
        // Only a successful unlock redraws; this skips OnClickButton, so it never opens the extra
        // upgrade controls.
        if(Singleton<FloorManager>.instance.UnlockFloor(model))
        {
            Refresh(model);
        }
    }

    void ShowOtherTwoButtons()
    {
        // The first call opens the controls and starts one hide countdown; later calls only
        // restart the timer, which the running coroutine keeps reading.
        if(!isShowLvUp)
        {
            isShowLvUp = true;
            waitTimeHideLvUp = 2.0f;
        
            detail.SetUpgradeActive(true);
            StartCoroutine(HideOtherTwoButtons());
        }
        else
        {
            waitTimeHideLvUp = 2.0f;
        }   
    }

    IEnumerator HideOtherTwoButtons()
    {
        // Checks once per frame until the shared timer runs out, so the controls close 2 s after
        // the last click, not the first.
        while(waitTimeHideLvUp>0)
        {
            yield return null;
            waitTimeHideLvUp -= Time.deltaTime;
        }

        detail.SetUpgradeActive(false);

        isShowLvUp = false;
    }
        void OnClickButton()
    {
        // While open, a click only extends the controls; otherwise clicks at 10.0 s and 10.3 s
        // open them, but 10.0 s and 10.6 s do not.
        if(isShowLvUp)
        {
            waitTimeHideLvUp = 2.0f;
            return;
        }
        
        if(Time.time - lastClickTime < 0.5f)
        {
            ShowOtherTwoButtons();
        }

        // Updated on every click while the controls are closed, so in three quick clicks the
        // second one opens them.
        lastClickTime = Time.time;
    }

    // 强制点加等级加速条显示接口
    public void ShowUpgradeBtnByForceTouch()
    {
        // Acts like a double tap from one force touch: it opens the controls at once, or extends
        // them if they are already open.
        if(isShowLvUp)
        {
            waitTimeHideLvUp = 2.0f;
            return;
        }
        
        ShowOtherTwoButtons();
        
        lastClickTime = Time.time;
    }

    /// <summary>
    /// 攻击时间的进度条刷新
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="sum"></param>
    private void UpdateAtkTime(float cur, float sum)
    {
        // refresh atk time
        if(sprAtkTime)
        {
            // The bar shrinks as cur nears sum: with sum 4, cur 1 and sumWeightAtkTime 2, the
            // width is (4-1)/4*2 = 1.5.
            float timeParam = (sum - cur)/sum;          
            Vector2 spriteSize = sprAtkTime.size;
            spriteSize.x = timeParam * sumWeightAtkTime;
            sprAtkTime.size = spriteSize;
        }

        // The chat timer runs only while this floor holds no bubble, and drops by Time.deltaTime
        // each time the model reports attack time.
        if(dialog == null)
        {
            waitDialogTime -= Time.deltaTime;
            if(waitDialogTime <= 0)
            {
                float showTime = UnityEngine.Random.Range(GlobalParms.GetFloat("dialogShowMinTime"), GlobalParms.GetFloat("dialogShowMaxTime"));
                // On round 0 the floor role speaks if its object is active; otherwise a random
                // idle NPC that is not the last speaker is chosen.
                if(npcDialogCount==0 && animRole && animRole.gameObject.activeSelf)
                {
                    animRole.PlayDialog(showTime);     
                }
                else
                {
                    List<Npc_AnimCtrl> list = npcCtrl.curList.curList;
                    if(list.Count>0)
                    {
                        List<Npc_AnimCtrl> listAbleDisplay = new List<Npc_AnimCtrl>();
                        
                        for(int i=0;i<list.Count;++i)
                        {
                            Npc_AnimCtrl curNpc = list[i];
                            if(!curNpc.isMoving && curNpc != preDialogNpc)
                            {
                                listAbleDisplay.Add(curNpc);
                            }
                        }
                        if(listAbleDisplay.Count>0)
                        {
                            Npc_AnimCtrl curNpc = listAbleDisplay[UnityEngine.Random.Range(0,listAbleDisplay.Count)];
                            preDialogNpc = curNpc;
                            curNpc.PlayDialog(showTime);
                        }
                    }
                }

                // With ownerDialogDisCount 3 the count goes 0,1,2,3,4 and then wraps to 0, so the
                // role has a turn every fifth round.
                npcDialogCount++;
                if(npcDialogCount > GlobalParms.GetFloat("ownerDialogDisCount"))
                {
                    npcDialogCount = 0;
                }

                // The next gap is drawn even when nobody was able to speak this round.
                waitDialogTime = UnityEngine.Random.Range(GlobalParms.GetFloat("dialogDisMinTime"), GlobalParms.GetFloat("dialogDisMaxTime"));
            }
        }
        
    }

    /// <summary>
    /// 点击角色设置
    /// </summary>
    public void BtnOpenSelectRole()
    {
        FloorViewCtrl.instance.BtnOpenSelectRole(model);

        BtnSound.PlayBtnClick();
    }

    public float GetPosY()
    {
        return transform.position.y + 1;
    }





    /// <summary>
    /// 展示对话气泡
    /// </summary>
    /// <param name="anim">动画传入控制楼层人物和NPC</param>
    /// <param name="isNpc">是否为NPC说话</param>
    /// <returns></returns>    
    public FloorDialog ShowDialog(Anim_RoleCtrl anim, bool isNpc=false)
    {
        // An inactive floor returns null without taking a bubble; a bubble from FloorViewCtrl is
        // kept in dialog and reused for later lines until HideDialog lets it go, and if none is
        // available the call returns null.
        if(gameObject.activeInHierarchy)
        {
            if(!dialog)
            {
                dialog = FloorViewCtrl.GetDialog();
            }

            if(dialog == null)
            {
                return null;
            }

            string text = string.Empty;
            if(!isNpc)
            {
                text = model.GetRandomMainChat().Text;
            }
            else
            {
                text = model.GetRandomNpcChat().Text;
            }
            // The line comes from the model's main or NPC chat; the bubble is anchored to the
            // speaker's dialog transform and this floor's x position.
            dialog.ShowDialog(text,anim.GetDialogTrans(),transform.position.x);
            
            return dialog;
        }
        return null;
    }

    /// <summary>
    /// 手动隐藏活着自在新的楼层创建时自动隐藏当前楼层的对话
    /// 在其它楼层需要展示对话时隐藏自己，相当于说话同一时间只能有一个
    /// </summary>
    public void HideDialog()
    {
        // Clearing dialog also lets UpdateAtkTime count toward the next line again.
        if(dialog != null)
        {
            dialog.HideDialog();
            dialog = null;
        }
    }

    /// <summary>
    /// 刷新按钮是否可以交互
    /// </summary>
    public void RefreshButtonsEnable()
    {
        // Inactive floors are skipped, as after Reborn.
        if(gameObject.activeSelf)
        {
            detail.RefreshButtonEnable();
        }
    }

    // 转生调用
    public void Reborn()
    {
        // Hides the floor, resets its NPCs and gives up its bubble; Init shows the floor again.
        gameObject.SetActive(false);
        if(npcCtrl)
        {
            npcCtrl.Reborn();            
        }

        HideDialog();
    }


    #region ZenveRix

    public void KMDebug()
    {
        // Passing the GameObject as context lets the log entry select it in the editor.
        Debug.Log(" ---------KMDebug----------",this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",this.gameObject);
    }

    #endregion

}
