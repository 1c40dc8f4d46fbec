/*
 * Controls the bottom panel area. It has two tabs, player and mission, which slide in and out
 * through one Animation and host sub-panels created on first use. ToPanel finds the Panel entry
 * for a type and shows it under a parent. Panel instantiates its prefab once and registers itself
 * in a static list, so that showing one panel deactivates the other registered panels under the
 * same parent. The bottom buttons toggle the slide animation or switch tabs, the select images
 * mark the current tab, and Start opens the equip panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCtrl : MonoBehaviour
{
    [SerializeField]
    Animation animShow;

    private bool mShowState;
    /// <summary>
    /// Tracks whether the panel area is slid in; only ShowOrHide flips it.
    /// </summary>
    private bool showState
    {
        get { return mShowState; }
        set
        {
            if (value != mShowState)
            {
                mShowState = value;
            }
        }
    }

    [SerializeField]
    GameObject goParentPanel;

    [SerializeField]
    GameObject goPlayerPanel;
    [SerializeField]
    GameObject goMissionPanel;

    [SerializeField]
    Image imgSelectPlayer;
    [SerializeField]
    Image imgSelectMission;

    /// <summary>
    /// These entries are configured in the inspector, and ToPanel uses the first one whose type
    /// matches.
    /// </summary>
    public List<Panel> pnls = new List<Panel>();

    public enum PanelType
    {
        Hero,
        Mercenary,
        Insight,
        Equip,
        Skill,
        Store,
        Mission
    }

    [System.Serializable]
    public class Panel
    {
        /// <summary>
        /// A static list shared by every Panel instance. It holds each panel created so far, and
        /// siblings are found by comparing their parents.
        /// </summary>
        public static List<Panel> list = new List<Panel>();

        public PanelType pt;

        public GameObject pnl { get; private set; }

        [SerializeField]
        GameObject prbPnl;

        /// <summary>
        /// The parent recorded when the instance was created, used to group sibling panels.
        /// </summary>
        [ZenveRix.DisableEdit]
        [SerializeField]
        GameObject thisParent;

        public void Show(GameObject parent)
        {
            // The prefab is created only once. Zeroing both offsets puts the panel's edges on its
            // anchors.
            if (!pnl)
            {
                pnl = KMTools.AddGameObj(parent, prbPnl);
                thisParent = parent;

                RectTransform rt = pnl.transform as RectTransform;
                if (rt)
                {
                    rt.offsetMax = Vector2.zero;
                    rt.offsetMin = Vector2.zero;
                }
                list.Add(this);
            }

            // Activates this panel and deactivates every other registered panel with the same
            // parent, touching only panels whose state differs.
            for (int i = 0; i < list.Count; i++)
            {
                if (parent == list[i].thisParent)
                {
                    bool isActive = pnl == list[i].pnl;

                    if (list[i].pnl.activeSelf != isActive)
                    {
                        list[i].SetActive(isActive);
                    }
                }
                else
                {
                }
            }
        }

        public void SetActive(bool isActive)
        {
            pnl.SetActive(isActive);
        }
    }

    void Start ()
    {
        BtnToEquip();
    }

    void Update ()
    {

    }

    /// <summary>
    /// Flips showState, then plays the clip forward to slide in or backward to slide out. For
    /// reverse play the time is first set to the clip's end, because at speed -1 a clip starting
    /// from time 0 would finish at once.
    /// </summary>
    protected void ShowOrHide()
    {
        showState = !showState;

        if (animShow)
        {
            string keyClip = animShow.clip.name;

            if (!showState)
            {
                animShow[keyClip].time = animShow[keyClip].length;
            }
            animShow[keyClip].speed = showState ? 1 : -1;
            animShow.Play();
        }
    }

    public void ToggleToEquip01(bool isTo)
    {
        if (isTo)
        {
            BtnToEquip01();
        }
    }

    public void ToggleToEquip02(bool isTo)
    {
        if (isTo)
        {
            BtnToEquip02();
        }
    }

    public void ToggleToEquip03(bool isTo)
    {
        if (isTo)
        {
            BtnToEquip03();
        }
    }

    public void BtnToEquip()
    {
        ToPanel(PanelType.Equip, goPlayerPanel);
        SelectPlayer();
    }
    public void BtnToEquip01()
    {
        GameObject go = ToPanel(PanelType.Equip, goPlayerPanel);

        // Names a sub-tab for the equip panel to open. DontRequireReceiver avoids an error when no
        // component handles the message.
        go.SendMessage("BtnFrock", SendMessageOptions.DontRequireReceiver);
        SelectPlayer();
    }
    public void BtnToEquip02()
    {
        GameObject go = ToPanel(PanelType.Equip, goPlayerPanel);

        go.SendMessage("BtnScarf", SendMessageOptions.DontRequireReceiver);
        SelectPlayer();
    }
    public void BtnToEquip03()
    {
        GameObject go = ToPanel(PanelType.Equip, goPlayerPanel);
        
        go.SendMessage("BtnCutlery", SendMessageOptions.DontRequireReceiver);
        SelectPlayer();
    }

    public void BtnToSkill()
    {
        ToPanel(PanelType.Skill, goPlayerPanel);
    }

    public void ToggleToSkill(bool isTo)
    {
        if (isTo)
        {
            BtnToSkill();
        }
    }

    public void BtnToMission()
    {
        ToPanel(PanelType.Mission, goMissionPanel);
    }

    // 底部按钮 角色面板
    public void BtnPlayerPanel()
    {
        // When the area is open, pressing the tab already shown closes it, and pressing the other
        // tab switches without animation. When the area is closed, it opens on the player tab. In
        // every case the player tab ends up marked as selected.
        if (showState)
        {
            Debug.Log("goPlayerPanel is " + goPlayerPanel.activeSelf, goPlayerPanel);
            if (goPlayerPanel.activeSelf)
            {
                ShowOrHide();
            }
            else
            {
                goPlayerPanel.SetActive(true);
                goMissionPanel.SetActive(false);
            }
        }
        else
        {
            ShowOrHide();
            goPlayerPanel.SetActive(true);
            goMissionPanel.SetActive(false);
        }
        SelectPlayer();
    }

    // 底部按钮 任务面板
    public void BtnMissionPanel()
    {
        // Mirrors BtnPlayerPanel with the roles of the two tabs swapped.
        if (showState)
        {
            Debug.Log("goMissionPanel is " + goMissionPanel.activeSelf, goMissionPanel);
            if (goMissionPanel.activeSelf)
            {
                ShowOrHide();
            }
            else
            {
                goMissionPanel.SetActive(true);
                goPlayerPanel.SetActive(false);
            }
        }
        else
        {
            ShowOrHide();
            goMissionPanel.SetActive(true);
            goPlayerPanel.SetActive(false);
        }
        SelectMission();
    }

    // 切换面板
    GameObject ToPanel(PanelType pt,GameObject parent)
    {
        // Returns the new or existing panel instance, or null when no entry of that type is
        // configured.
        GameObject go = null;

        for (int i = 0; i < pnls.Count; i++)
        {
            if (pnls[i].pt == pt)
            {
                pnls[i].Show(parent);
                go = pnls[i].pnl;
                break;
            }
        }
        return go;
    }

    #region Btn

    public void BtnShowPlayerPanel()
    {
        SelectPlayer();

        BtnPlayerPanel();
    }
    public void BtnShowMissionPanel()
    {
        SelectMission();

        BtnMissionPanel();
    }
    #endregion

    /// <summary>
    /// The two select images are kept mutually exclusive.
    /// </summary>
    void SelectPlayer()
    {
        imgSelectPlayer.enabled = true;
        imgSelectMission.enabled = false;
    }
    void SelectMission()
    {
        imgSelectMission.enabled = true;
        imgSelectPlayer.enabled = false;
    }


    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
