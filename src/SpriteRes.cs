/*
 * Central lookup for game sprites: a prefab loaded from Resources holds sprite references set in
 * the Inspector, and static getters resolve them by currency id, by sprite name or by array index.
 * The instance property loads the prefab on first access and caches its SpriteRes component, and
 * every getter returns null while that load has failed. Name-based getters scan their array in
 * order and return the first sprite whose name matches exactly. Index-based getters return a
 * sprite only for indices below the array length. GetRandomDanceBg keeps per-instance state so
 * that consecutive calls avoid repeating the last background.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteRes : MonoBehaviour
{

    /// <summary>
    /// Numeric currency ids. GetUI(int) casts a raw id straight to this enum, so an id outside
    /// these three values makes the currency getters return null.
    /// </summary>
    public enum ResType
    {
        Gold    = 100001,
        Gem     = 100002,
        Reborn    = 100003,
    }

    /// <summary>
    /// Currency sprites returned by GetSpr; the ui* set below is returned by GetUI for the same
    /// ids.
    /// </summary>
    [SerializeField] private Sprite sprGold;
    [SerializeField] private Sprite sprGem;
    [SerializeField] private Sprite sprReborn;

    [SerializeField] private Sprite uiGold;
    [SerializeField] private Sprite uiGem;
    [SerializeField] private Sprite uiReborn;

    /// <summary>
    /// Sprite arrays searched by name. Order doesn't matter for these lookups, but if two sprites
    /// share a name, the earlier one wins.
    /// </summary>
    [SerializeField] private Sprite[]   sprsBoxes;
    /// <summary>
    /// Opening frames. The lookups append "01" (forward) or "02" (backward) to the box name, so a
    /// box called X needs sprites named X01 and X02 in these arrays.
    /// </summary>
    [SerializeField] private Sprite[]   sprsBoxOpenForward;
    [SerializeField] private Sprite[]   sprsBoxOpenBackward;
    [SerializeField] private Sprite[]   sprsSkills;
    [SerializeField] private Sprite[] sprsFloorIcon;

    /// <summary>
    /// Resources-relative path of the prefab that carries this component; instance loads from here.
    /// </summary>
    private const string PATH   = "Sprite/SpriteRes";
    private static SpriteRes mInstance;
    public static SpriteRes instance
    {
        get{

            // Loads only while nothing is cached. A failed load leaves mInstance null, so the next
            // access tries again.
            if (mInstance == null)
            {
                var objRes = Resources.Load(PATH, typeof(GameObject));
                if (objRes != null)
                {
                    // The component is taken from the loaded prefab asset itself, with no
                    // instantiation, so the getters read the asset's serialized references.
                    GameObject prb = objRes as GameObject;
                    mInstance = prb.GetComponent<SpriteRes>();
                }
            }
            return mInstance;
        }
    }

    // 返回对应的图标
    public static Sprite GetUI(ResType tp)
    {
        Sprite s = null;
        if (instance)
        {
            // No default case, so any value outside ResType returns null.
            switch (tp)
            {
                case ResType.Gold:
                    s = instance.uiGold;
                    break;
                case ResType.Gem:
                    s = instance.uiGem;
                    break;
                case ResType.Reborn:
                    s = instance.uiReborn;
                    break;
            }
        }
        return s;
    }

    // 返回对应的图标
    public static Sprite GetUI(int id)
    {
        // Casts without validation: 100003 maps to Reborn and returns uiReborn, while an unknown
        // id falls through to null.
        return GetUI((ResType)id);
    }

    // 返回对应的图标
    public static Sprite GetSpr(ResType tp)
    {
        Sprite s = null;
        if (instance)
        {
            switch (tp)
            {
                case ResType.Gold:
                    s = instance.sprGold;
                    break;
                case ResType.Gem:
                    s = instance.sprGem;
                    break;
                case ResType.Reborn:
                    s = instance.sprReborn;
                    break;
            }
        }
        return s;
    }

    [SerializeField] private Sprite[] sprsShopIcon;
    void Start () {

    }
    public static Sprite GetBoxSpr(string name)
    {
        if(instance)
        {
            foreach(var item in instance.sprsBoxes)
            {
                // Exact, case-sensitive comparison with Sprite.name; returns the first match, or
                // null after the loop.
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }
    public static Sprite GetBoxOpenSprForward(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsBoxOpenForward)
            {
                // For example, name "box" matches a sprite named "box01" in the forward array.
                if (item.name == name + "01")
                    return item;
            }
        }
        return null;
    }
    public static Sprite GetBoxOpenSprBackward(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsBoxOpenBackward)
            {
                if (item.name == name + "02")
                    return item;
            }
        }
        return null;
    }
    public static Sprite GetSkillIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsSkills)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }
    public static Sprite GetFloorIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsFloorIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }
    public static Sprite GetShopIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsShopIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    //获取成就图片
    [SerializeField] private Sprite[] sprsActionIcon;
    public static Sprite GetActionIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsActionIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsMusicIcon;
    public static Sprite GetMusicnIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsMusicIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsMusicDiff;
    public static Sprite GetMusicDiss(int diff)
    {
        if (instance)
        {
            var list = instance.sprsMusicDiff;
            // Difficulty is 1-based and clamped into the array. With 4 sprites, diff 1 gives index
            // 0, diff 0 or below also gives 0, and diff 9 gives the last index, 3.
            var index = Mathf.Clamp(diff - 1, 0, list.Length - 1);
            return list[index];
        }
        return null;
    }

    //1v1
    [SerializeField] private Sprite[] sprsVersusRoleIcon;
    public static Sprite GetVersusRoleIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsVersusRoleIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsVersusRoleBgIcon;
    public static Sprite GetVersusRoleBgIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsVersusRoleBgIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsVersusStepIcon;
    public static Sprite GetVersusStepIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsVersusStepIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsMusicCdIcon;
    public static Sprite GetMusicCdIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsMusicCdIcon)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    //精灵
    [SerializeField] private Sprite[] sprsRebornBackGround;
    public static Sprite GetRebornBackGround(int index)
    {
        if (instance)
        {
            var sprs = instance.sprsRebornBackGround;
            // Indices below the array length return that sprite; anything else falls through to
            // null.
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }

    //表情
    public Sprite sprNpcMaleExp;
    public Sprite sprNpcFamaleExp;
    [SerializeField] private Sprite[] sprsExpression;
    public static Sprite GetNpcExpression(ExpressionNPC e)
    {
        if (instance)
        {
            var sprs = instance.sprsExpression;
            // The enum's numeric value is used directly as the index, so sprsExpression must be
            // ordered to match ExpressionNPC.
            int index = (int)e;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }

    [SerializeField] private Sprite[] sprsMainExpression;
    public static Sprite GetMainExpression(ExpressionMain e)
    {
        if (instance)
        {
            var sprs = instance.sprsMainExpression;
            // Same rule as the NPC lookup: sprsMainExpression must be ordered by ExpressionMain's
            // numeric values.
            int index = (int)e;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }

    //精灵
    [SerializeField] private Sprite[] sprsBuildDown;
    [SerializeField] private Sprite[] sprsBuildDownLock;
    [SerializeField] private Sprite[] sprsBuildUp;
    public static Sprite GetBuildDown(int index)
    {
        if (instance)
        {
            var sprs = instance.sprsBuildDown;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }
    public static Sprite GetBuildDownLock(int index)
    {
        if (instance)
        {
            var sprs = instance.sprsBuildDownLock;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }
    public static Sprite GetBuildUp(int index)
    {
        if (instance)
        {
            var sprs = instance.sprsBuildUp;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }

    [SerializeField] private Sprite sprGuideDanceBg;
    [SerializeField] private Sprite[] sprsDanceBg;
    #region 获取舞蹈背景
    public static Sprite GetGuideDanceBg()
    {
        if (instance)
        {
            return instance.sprGuideDanceBg;
        }
        return null;
    }
    /// <summary>
    /// Position of the last sprite returned by GetRandomDanceBg. It starts at -1 so that the first
    /// pick excludes nothing.
    /// </summary>
    private int preDanceBgIndex = -1;

    public static Sprite GetRandomDanceBg()
    {
        if (instance)
        {
            var sprs = instance.sprsDanceBg;
            var _max = instance.preDanceBgIndex;

            // Builds the candidates without the previous pick. With 3 backgrounds and a previous
            // index of 1, the draw is between indices 0 and 2.
            List<Sprite> sprList = new List<Sprite>();
            for (int i = 0; i < sprs.Length; i++)
            {
                if (i != _max)
                {
                    sprList.Add(sprs[i]);
                }
            }

            // The int overload of Random.Range excludes its max, so the draw covers exactly the
            // candidate list.
            var spr = sprList[Random.Range(0, sprList.Count)];
            // Stores the pick's position for the next call. IndexOf returns the first occurrence,
            // so a sprite listed twice is recorded at its first slot.
            instance.preDanceBgIndex = System.Array.IndexOf(sprs, spr);
            return spr;
        }
        return null;
    }

    public static Sprite GetDanceBg(int index)
    {
        if (instance)
        {
            var sprs = instance.sprsDanceBg;
            if (index < sprs.Length)
            {
                return sprs[index];
            }
        }
        return null;
    }
    #endregion

    // 图标
    [SerializeField] private Sprite[] sprsRoleHead;
    public static Sprite GetRoleHeadIcon(string name)
    {
        if (instance)
        {
            foreach (var item in instance.sprsRoleHead)
            {
                if (item.name == name)
                    return item;
            }
        }
        return null;
    }

    public Sprite sprMissionPveFrame;
    public Sprite sprMissionPvpFrame;
}
