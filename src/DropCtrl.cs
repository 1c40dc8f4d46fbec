/*
 * Spawns pooled on-screen pickup icons for gold, gems and reborn coins, and credits their value to
 * the hero data when each icon finishes its flight. The static Draw splits a total into a capped
 * number of pieces. For each piece it moves a DropItem from gcList into curList and gives it a
 * type, a share, a start position and a spread. The item later calls GetUIPos to find its target
 * and AddToGc to return itself to the pool. GetAward is the one crediting path, used by items on
 * arrival and directly by Draw during the dancer flow.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;

public class DropCtrl : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the full undivided total of one Draw call, not the per-piece share.
    /// </summary>
    public delegate void DelOnDraw(BasicValue v);
    public static DelOnDraw eventOnDrawDiamond;
    public static DelOnDraw eventOnDrawReborn;

    [SerializeField]
    private Sprite sprGold;
    [SerializeField]
    private Sprite sprGoldDouble;
    [SerializeField]
    private Sprite sprGem;
    [SerializeField]
    private Sprite sprReborn;

    [SerializeField]
    private DropItem prbItem;

    /// <summary>
    /// Set in Awake, and the last DropCtrl to wake owns it; while it is null, Draw still fires its
    /// events but spawns and credits nothing per piece.
    /// </summary>
    public static DropCtrl instance;
    /// <summary>
    /// Idle items ready for reuse. Items move between this list and curList only through
    /// TakeOutItem and AddToGc, so an item is in one list at a time.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    List<DropItem> gcList = new List<DropItem>();
    [SerializeField]
    [DisableEdit]
    List<DropItem> curList = new List<DropItem>();

    /// <summary>
    /// Number of items prebuilt in Awake. It does not cap the pool, because TakeOutItem makes more
    /// when gcList is empty.
    /// </summary>
    public int limitListCount = 30;

    private void Awake()
    {
        instance = this;

        for (int i = 0; i < limitListCount; i++)
        {
            DropItem item = KMTools.AddChild<DropItem>(gameObject, prbItem, true, false);
            gcList.Add(item);
        }
        // The template is hidden once the clones exist, so it never shows as a drop itself.
        prbItem.gameObject.SetActive(false);
    }
    void Start()
    {
        RebornManager.eventOnReborn += OnReborn;
    }
    void OnDestroy()
    {
        RebornManager.eventOnReborn -= OnReborn;
    }
    void Update()
    {
    }
    /// <summary>
    /// 重生的时候把掉宝箱的移动重置
    /// </summary>
    private void OnReborn()
    {
        // Only items still in flight are in curList, so items already back in the pool are not
        // touched.
        for (int i = 0; i < curList.Count; i++)
        {
            curList[i].Reborn();
        }
    }
    DropItem TakeOutItem()
    {
        DropItem item = null;
        // Reuses the first idle item. When none is left a new clone is made, so the pool grows
        // under load and the extra items join gcList when they finish.
        if (gcList.Count > 0)
        {
            item = gcList[0];
            gcList.Remove(item);
            curList.Add(item);
            return item;
        }
        else
        {
            item = KMTools.AddChild<DropItem>(gameObject, prbItem, true, false);
            // Activated explicitly because prbItem itself was deactivated at the end of Awake.
            item.gameObject.SetActive(true);
            curList.Add(item);
            return item;
        }
    }
    /// <summary>
    /// 依据类型拿到对应的UI图片
    /// </summary>
    public Sprite GetSprite(DropType e)
    {
        Sprite spr = null;
        switch (e)
        {
            case DropType.Gem:
                spr = sprGem;
                break;
            case DropType.Gold:
                spr = sprGold;
                break;
            // Both reborn types share one icon; any other type logs an error and returns null.
            case DropType.Reborn:
            case DropType.RebornToCurrent:
                spr = sprReborn;
                break;
            default:
                Debug.LogError("drop item hasn't with " + e.ToString());
                break;
        }
        return spr;
    }

    public Sprite GetGoldDouble()
    {
        return sprGoldDouble;
    }

    /// <summary>
    /// 掉落的UI统统集中在UILeft的DropCtrl下，所以取疏至，来摆正位置
    /// </summary>
    public Vector3 GetUIWorldPos(DropType e)
    {
        // Unknown types log an error and return Vector3.zero. The keys here match those used in
        // GetUIPos.
        Vector3 vec = Vector3.zero;
        switch (e)
        {
            case DropType.Gold:
                vec = UIWorldPos.GetPos("gold", transform);
                break;
            case DropType.Gem:
                vec = UIWorldPos.GetPos("gem", transform);
                break;
            case DropType.Reborn:
                vec = UIWorldPos.GetPos("reborn", transform);
                break;
            case DropType.RebornToCurrent:
                vec = UIWorldPos.GetPos("rebornCurrent", transform);
                break;
            default:
                Debug.LogError("don't set the type " + e);
                break;
        }
        return vec;
    }
    /// <summary>
    /// 传统方式不需要变更父物体，有些地方需要创一个新的父物体来取单独世界的UI坐标
    /// 所以直接传UIWorldPos.cs里的物体
    /// </summary>
    public Vector3 GetUIPos(DropType e)
    {
        // Reads the world position of the marker object registered under each key; DropItem uses
        // this as its flight target.
        Vector3 vec = Vector3.zero;
        switch (e)
        {
            case DropType.Gold:
                vec = UIWorldPos.Get("gold").transform.position;
                break;
            case DropType.Gem:
                vec = UIWorldPos.Get("gem").transform.position;
                break;
            case DropType.Reborn:
                vec = UIWorldPos.Get("reborn").transform.position;
                break;
            case DropType.RebornToCurrent:
                vec = UIWorldPos.Get("rebornCurrent").transform.position;
                break;
            default:
                Debug.LogError("don't set the type " + e);
                break;
        }
        return vec;
    }
    /// <summary>
    /// Called by DropItem.Finished. The item keeps its place in the hierarchy and is only hidden,
    /// because it disables its own image.
    /// </summary>
    public void AddToGc(DropItem item)
    {
        gcList.Add(item);
        curList.Remove(item);
    }
    /// <summary>
    /// 默认动画，个数受限
    /// </summary>
    public static void Draw(DropType tp, BasicValue v, int count, Vector3 pos,bool isHighParent=false, float area = -1,
        bool setGoldDouble=false)
    {
        // First per-piece share; it is recomputed below whenever the count is reduced.
        BasicValue basicValue = v / count;
        if (tp == DropType.Gem)
        {
            // Fired once per Draw with the whole amount, before the count is limited.
            if (eventOnDrawDiamond != null)
                eventOnDrawDiamond(v);
        }
        else if (tp == DropType.RebornToCurrent)
        {
            if (eventOnDrawReborn != null)
                eventOnDrawReborn(v);
        }
        //控制个数
        int limitCount = GlobalParms.GetInt("drop_draw_max");
        // The cap takes precedence over the second case. For example, v = 100, count = 50 and
        // drop_draw_max = 30 give 30 pieces of 100/30 each. With v = 3 and count = 5 the count
        // drops to 3, so there are three pieces of 1 each.
        if (count > limitCount)
        {
            basicValue = v / limitCount;
            count = limitCount;
        }
        else if (count > v.intValue)
        {
            count = v.intValue;
            if (count > 0)
                basicValue = v / count;
        }
        // -1 means no spread was given. The spread then grows with the piece count, from
        // drop_draw_minArea at zero pieces to drop_draw_maxArea at the cap; 15 pieces with a cap
        // of 30 give the midpoint, and Mathf.Lerp clamps past the cap.
        if (area == -1)
        {
            float min = GlobalParms.GetFloat("drop_draw_minArea");//一个
            float max = GlobalParms.GetFloat("drop_draw_maxArea");//达到限值个

            area = Mathf.Lerp(min, max, count * 1f / limitCount);
        }
        for (int i = 0; i < count; i++)
        {
            if (instance)
            {
                // In the dancer flow no icon is shown and each share is credited at once, so the
                // total still arrives in count parts.
                if (BattleFlow.IsDancerFlow())
                {
                    GetAward(basicValue, tp);
                }
                else
                {
                    DropItem item = instance.TakeOutItem();
                    // Init runs before the parent is set. The flight target is converted to local
                    // space only after a delay, so it uses the parent chosen here.
                    item.Init(tp, basicValue, pos, area);
                    Transform tran = item.transform;
                    if (isHighParent)
                    {
                        // Needs a DropCtrl_HighParent to have woken, since Trans is set only in
                        // its Awake.
                        tran.SetParent(DropCtrl_HighParent.Trans);
                    }
                    else
                    {
                        tran.SetParent(instance.transform);
                    }
                    if (setGoldDouble)
                    {
                        // Overrides the sprite that Init chose, so the double-gold icon appears
                        // even without the cash skill.
                        item.SetSprite(instance.sprGoldDouble);
                    }
                }
            }
        }
    }
    public static void GetAward(BasicValue bValue, DropType dropType)
    {
        switch (dropType)
        {
            case DropType.Gold:
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, bValue);
                break;
            case DropType.Gem:
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, bValue);
                break;
            case DropType.Reborn:
                // Reborn coins are scaled by the current factor before being banked into
                // NextRebornCoin: a share of 100 with a factor of 0.5 adds 150, and a factor of 0
                // adds the share unchanged.
                BasicValue value = new BasicValue(bValue);
                float factor = RebornData.RebornCoinFactor();
                if (factor != 0)
                    value *= (1 + factor);
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, value);
                break;
            case DropType.RebornToCurrent:
                // RebornToCurrent goes straight to RebornCoin with no factor applied.
                value = new BasicValue(bValue);
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.RebornCoin, value);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Unknown ids are logged and treated as gold rather than failing.
    /// </summary>
    public static DropType GetDropType(int id)
    {
        switch (id)
        {
            case 100001:
                return DropType.Gold;
            case 100002:
                return DropType.Gem;
            case 100003:
                return DropType.RebornToCurrent;
            default:
                Debug.Log("not find id " + id);
                break;
        }
        return DropType.Gold;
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
