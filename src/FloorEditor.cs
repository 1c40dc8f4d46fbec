/*
 * Editor helper whose context menu loads the floor sprite at the path ModelFloorRes gives for
 * resFloorId into renSpr.
 */
using UnityEngine;

public class FloorEditor : MonoBehaviour {

    [SerializeField]
    SpriteRenderer renSpr;

    ModelFloorRes mRes;

    [SerializeField]
    int resFloorId=1;

    /// <summary>
    /// Created on first access and then reused.
    /// </summary>
    ModelFloorRes modelRes
    {
        get
        {
            if (mRes == null)
            {
                mRes = new ModelFloorRes();
            }
            return mRes;
        }
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("设置Res")]
    void SetRes()
    {
        modelRes.SetTemplateID(resFloorId);
        renSpr.sprite =  Resources.Load(modelRes.ResPath, typeof(Sprite)) as Sprite;
    }
}
