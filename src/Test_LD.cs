/*
 * Test hooks, several reached through the inspector context menu. They log gold, divide a large
 * double by a float, add ten of each of the first twenty roles and save, list the role drops of
 * shop box 1, and show integer division and remainder on the inspector values.
 */
using System.Collections.Generic;
using UnityEngine;
using Anima2D;

public class Test_LD : MonoBehaviour
{
    public SpriteMeshInstance target;
    public int index;


    public int test001 = 100;
    public int test002 = 100;
    void Start ()
    {

    }

    void Update ()
    {

    }

    [ContextMenu("KMTest")]
    public void KMTest()
    {
        Debug.Log("" + ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold.GetDouble());
        double Score = 9.9994e+14;
        // The float divisor is widened to double, so the division runs in double precision and
        // gives roughly 8.17e12.
        Debug.Log(Score/ 122.4f);
    }

    public void KMDebug()
    {
        // Reads allRoles 0..19 directly, so the role list must hold at least twenty entries.
        for (int i = 0; i < 20; i++)
        {

            ModelRole role = ZenveRix.LocalString<RoleData, ED_Role>.instance.allRoles[i];
            ZenveRix.LocalString<RoleData, ED_Role>.instance.AddRoleCount(role, 10);
        }
        Debug.Log("add role success");
        ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
        ModelShopBoxContent m = new ModelShopBoxContent(1);
        Dictionary<ModelRole, int> listRole = m.GetDropRole();
        foreach (var item in listRole)
        {
            Debug.Log("Name:" + item.Key.roleName + " Qua: " + item.Key.quality + " Count " + item.Value);
        }
    }

    [ContextMenu("Test001 除以 10 运算")]
    void Test001()
    {
        // Integer division truncates: the default 100 gives 10, and 105 would also give 10.
        Debug.Log(test001 / 10);
    }

    [ContextMenu("Test002 余 10 运算")]
    void Test002()
    {
        // With the default 100 this prints 0; in C# a negative value gives a negative remainder.
        Debug.Log(test002 % 10);
    }

    [ContextMenu("打印double 的最大值")]
    void Test003()
    {
        BasicValue dd = new BasicValue(double.MaxValue);
        Debug.Log(double.MaxValue + " ----- " + dd.ToString());
    }

    public void TestFX()
    {
    }
}
