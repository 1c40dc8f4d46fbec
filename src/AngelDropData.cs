/*
 * Rolls one angel reward when Init is called: first whether it is an ad-boosted reward, then a
 * gold, gem or skill outcome from weights read from GlobalParms, with a buff raising the gem
 * chance. The outcome is left in dropType plus either dropValue or the skill fields, for callers
 * to read afterwards.
 */
using UnityEngine;

public class AngelDropData  {

    public BasicValue dropValue;
    public DropType dropType { get; private set; }
    public ModelPassiveSkillAngel skill1;
    public ModelPassiveSkillAngel skill2;
    public ModelPassiveSkillAngel skillCenter;

    private static int curLevel {
        get {
            return ZenveRix.LocalInt<LevelData,E_LevelData>.instance.GetData(E_LevelData.CurLevel);
        }
    }

    float goldRate {
        get {
            return GlobalParms.GetFloat("angel_drop_gold");
        }
    }

    float gemRate {
        get {
            return GlobalParms.GetFloat("angel_drop_gem");
        }
    }

    public int GoldCount {
        get {
            return (int)GlobalParms.GetFloat("angel_coin_count");
        }
    }

    public int GemCount {
        get {
            return dropValue.intValue;
        }
    }

    public void Init() {
        skillCenter = null;
        // 计算概率
        float adOdds = GlobalParms.GetFloat("angel_drop_ad");
        bool isAd = false;
        if (KMTools.OddsByFloat(adOdds)) {
            isAd = true;
        }


        float gemOdds = BuffModelManager.GetValue(BuffType.天使掉落钻石的几率);
        float gem = gemRate;
        float gold = goldRate;
        // The buff scales the gem weight and shrinks gold so it keeps its share of what remains
        // below 100; for example gold 60, gem 10 and buff 0.5 give gem 15 and gold 60/90*85, about
        // 56.7.
        if (gemOdds > 0f) {
            gem *= (1 + gemOdds);
            gold = gold / (100 - gemRate) * (100 - gem);
        }

        int odds = KMTools.Odds( gold, gem);
        // The index from Odds is cast straight to DropType, so the enum order has to follow the
        // weight order; an unmatched value reaches the default case and only logs.
        dropType = (DropType)odds;

        switch (dropType)
        {
            case DropType.Gold:
                dropValue = GetGlodDrop(isAd);
               
                break;
            case DropType.Gem:
                dropValue = GetGemDrop();
                break;
            case DropType.Skill:
                // Either one centre skill or a pair; skill1 is passed in when choosing skill2.
                if (KMTools.OddsByFloat(GlobalParms.GetFloat("angel_drop_skill_count"))) {
                    skillCenter = StaticJson<StaticPassiveSkillAngel>.Instance().GetDropAngel();
                } else {
                    skill1 = StaticJson<StaticPassiveSkillAngel>.Instance().GetDropAngel();
                    skill2 = StaticJson<StaticPassiveSkillAngel>.Instance().GetDropAngel(skill1);
                }
                break;
            default:
                Debug.LogError(" drop type error  " + dropType);
                break;
        }
    }


    public static BasicValue GetGlodDrop(bool isAd) {
         BasicValue coin = ZenveRix.LocalInt<LevelData, E_LevelData>.instance.GetCoinDropByBossLevel5();
        float rate = 0f;
        if (isAd) {
            rate = GlobalParms.GetFloat("angel_gold_ad");
        } else {
            rate = GlobalParms.GetFloat("angel_gold");
        }

        return coin * rate;
    }

    public static BasicValue GetGemDrop() {
        // The int Random.Range excludes its max, hence the +1; min 5 and max 10 yield 5 to 10
        // inclusive.
        int gem = Random.Range((int)GlobalParms.GetFloat("angel_gem_min"), (int)GlobalParms.GetFloat("angel_gem_max")+1);
        return new BasicValue(gem);
    }


}
