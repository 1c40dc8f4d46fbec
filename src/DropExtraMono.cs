/*
 * Turns the death of the current enemy into drop animations: each value in the enemy's curDrop
 * becomes one gold piece, and a random roll may add a gem piece.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;

public class DropExtraMono : MonoBehaviour
{
    void Start ()
    {
        EnemyManager.eventOnCurEnemyDead += OnFoodDead;
    }
    private void OnDestroy()
    {
        EnemyManager.eventOnCurEnemyDead -= OnFoodDead;
    }
    void OnFoodDead(EnemyBase fb)
    {
        List<BasicValue> basicList = fb.mData.curDrop;
        // Spread passed to Draw: 50 by default, 80 for a boss even when it also has isBoxDrop, and
        // 100 for a box drop that is not a boss.
        float factor = 50;
        if (fb.isBoss)
            factor = 80;
        else
        {
            if (fb.mData.isBoxDrop)
                factor = 100;
        }
        Vector3 pos = fb.GetSliderPos();
        bool isBoxDrop = fb.mData.isBoxDrop;

        //金币部分
        for (int i = 0; i < basicList.Count; i++)
        {
            // A count of 1 draws each value as a single piece; box drops also get the double-gold
            // sprite.
            DropCtrl.Draw(DropType.Gold, basicList[i], 1, pos, false, factor, isBoxDrop);
        }

        // 额外掉钻石部分;
        int superCoin_rare = GlobalParms.GetInt("supercoin_rare");
        // The chance comes from supercoin_rare and the gem amount from supercoin_count.
        if (KMTools.OddsByFloat(superCoin_rare))
        {
            int angelCount = GlobalParms.GetInt("supercoin_count");
            DropCtrl.Draw(DropType.Gem, new BasicValue(angelCount), 1, pos, false, 20, false);

        }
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
