/*
 * Wraps one row of the wish table. The reward ID is cast directly to SpriteRes.ResType to get the
 * icon, and IDs below 4 count as role rewards.
 */
using UnityEngine;

public class ModelActivityWish : ModelBase<StaticActivityWish>
{
    #region 属性
    public int rewardId { get { return GetInt("rewardId"); } }
    public int rewardNum { get { return GetInt("rewardNum"); } }
    public int rewardRare { get { return GetInt("rewardRare"); } }

    #endregion
    #region 方法

    public Sprite GetIcon()
    {
        return SpriteRes.GetSpr((SpriteRes.ResType)rewardId);
    }
    public bool IsNormalRole() { return rewardId == 3; }
    public bool IsHighRole() { return rewardId == 2; }
    /// <summary>
    /// Covers 2 and 3, and also any other ID below 4, including zero and negatives.
    /// </summary>
    public bool IsRole() { return rewardId < 4; }
    #endregion

    #region 构造
    public ModelActivityWish(int id)
        : base()
    {
        SetTemplateID(id);

    }
    #endregion
}
