/*
 * Shows a floor's skills as lockable items. The first Refresh builds one item per skill with its
 * lock state and unlock-level text and then hides the template; later refreshes update those same
 * items in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFloorSkillList : MonoBehaviour
{
    [SerializeField]
    GameObject goParent;

    [SerializeField]
    UISkillItem prbSkillItem;

    List<UISkillItem> allSkill = new List<UISkillItem>();

    // Use this for initialization
    void Awake ()
    {
	}

    // Use this for initialization
    void Start()
    {
	}

    private void OnEnable()
    {
        Transform tr = goParent.transform;
        // Resets the content to its origin each time the list is shown.
        tr.localPosition =  Vector3.zero;
    }

    void Init(ModelFloorSkill model)
    {
        for(int i = 0; i < model.allSkill.Count; i++)
        {
            UISkillItem item = KMTools.AddChild<UISkillItem>(goParent, prbSkillItem);
            item.Refresh(model.allSkill[i]);
            item.SetLock(!model.IsUnlockSkill(i));
            // StaticFloorSkill.AllLevel needs an entry for every skill index; the label is that
            // level followed by 级可解锁.
            item.SetLockText(StaticFloorSkill.AllLevel[i] + "级可解锁");

            allSkill.Add(item);
        }

        prbSkillItem.gameObject.SetActive(false);
    }

    public void Refresh(ModelFloorSkill model)
    {
        // An empty item list means first use; the item count is fixed from then on, so later
        // models need at least that many skills.
        if(allSkill.Count == 0)
        {
            Init(model);
        }
        else
        {
            for (int i = 0; i < allSkill.Count; i++)
            {
                allSkill[i].Refresh(model.allSkill[i]);
                allSkill[i].SetLock(!model.IsUnlockSkill(i));
            }
        }
        
    }

    UISkillItem GetItem(int index)
    {
        if(allSkill.Count > index)
        {
            return allSkill[index];
        }

        // Appends exactly one item, which lands at the requested index only when index equals the
        // current count.
        UISkillItem item = KMTools.AddChild<UISkillItem>(goParent, prbSkillItem);
        allSkill.Add(item);
        return item;
    }

    void HideAfterIndex(int index)
    {
        // Hides every item from index onward, plus the template.
        for(int i = index; i < allSkill.Count; i++)
        {
            allSkill[i].gameObject.SetActive(false);
        }

        prbSkillItem.gameObject.SetActive(false);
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
