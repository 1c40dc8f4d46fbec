/*
 * Loads order templates and picks one at random, gives each order its info text and face sprite,
 * and shows an enemy's cash drop as an animated label. StaticOrder builds one ModelOrder per id
 * when its data is read. UIEnemyGetDropInfo listens to EnemyManager events from Start until
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticOrder : StaticJson<StaticOrder>
{

    List<ModelOrder> listModel = new List<ModelOrder>();
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            ModelOrder data = new ModelOrder(allID[i]);
            listModel.Add(data);
        }
    }
    public ModelOrder GetRandomModel(ModelOrder removeOrder)
    {

        // With no order to exclude, any model can be picked; otherwise a copy of the list without
        // that order is used, so the given order is not picked and listModel stays unchanged.
        if (removeOrder == null)
        {
            return listModel[Random.Range(0, listModel.Count)];
        }

        List<ModelOrder> list = new List<ModelOrder>();
        KMTools.AddRange(list,listModel);
        list.Remove(removeOrder);
        return list[Random.Range(0, list.Count)];
    }

}

/// <summary>
/// 订单数据
/// </summary>
public class ModelOrder : ModelBase<StaticOrder>
{
    /// <summary>
    /// 图片资源
    /// </summary>
    Sprite mSpr;

    public ModelOrder( int id)
    {
        SetTemplateID(id);
    }
    /// <summary>
    /// 信息
    /// </summary>
    public string Info { get { return GetStr("info"); } }

    /// <summary>
    /// 头像资源文件名
    /// </summary>
    public string Res
    {
        get { return GetStr("res"); }
    }
    public Sprite sprRes
    {
        get
        {
            // The sprite is cached only once a load succeeds, so a missing sprite is looked up and
            // logged again on every access.
            if (mSpr == null)
            {
                mSpr = Resources.Load("Face/" + Res, typeof(Sprite)) as Sprite;
                if (mSpr == null)
                {
                    Debug.Log("Res is null : " + Res);
                }
                
            }
            return mSpr;
        }
    }
}

public class UIEnemyGetDropInfo : MonoBehaviour
{
    public BasicValue curBv;

    [SerializeField] Animation anim;

    [SerializeField] UnityEngine.UI.Text txtDrop;
    bool isBoxDrop = false;
    [SerializeField] Color colBoxDrop = Color.white;
    [SerializeField] Color colNorDrop = Color.white;

    void Start()
    {
        EnemyManager.eventOnCreateEnemy += OnCreate;
        EnemyManager.eventOnCurEnemyDead += OnDead;
    }

    void OnDestroy()
    {
        EnemyManager.eventOnCreateEnemy -= OnCreate;
        EnemyManager.eventOnCurEnemyDead -= OnDead;
    }

    void OnCreate(EnemyBase eb)
    {
        // Taken when the enemy is created; the label's color and scale later use this isBoxDrop,
        // while its text reads curDropSum again at death.
        curBv = eb.mData.curDropSum;
        isBoxDrop = eb.mData.isBoxDrop;
    }
    void OnDead(EnemyBase eb)
    {
        // Nothing is shown while the object is inactive or a popup panel is open; stopping first
        // makes the animation restart for each new death.
        if (gameObject.activeSelf && !UIPopupCtrl.HasPanel())
        {
            anim.Stop();
            txtDrop.text = "+" + eb.mData.curDropSum.ToString();
            anim.Play();
            if (isBoxDrop)
            {
                txtDrop.color = colBoxDrop;
                txtDrop.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else {
                txtDrop.color = colNorDrop;
                txtDrop.transform.localScale =  Vector3.one ;
            }
        }
    }

    void Update()
    {


    }
}
