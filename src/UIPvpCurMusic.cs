/*
 * Lists the music usable at the current PVP stage as UIMusicItem rows. The rows are rebuilt on
 * enable only when the stored stage differs from the one last shown. BtnClick toggles the panel
 * open and closed with a sound.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
public class UIPvpCurMusic : MonoBehaviour
{
    [SerializeField]
    UIMusicItem prbItem;
    [SerializeField]
    GameObject goParent;

    List<UIMusicItem> curList = new List<UIMusicItem>();
    int step = -1;
    void OnEnable()
    {
        int stepTemp = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPStage);

        if (stepTemp != step)
        {
            Refresh();
        }
    }
    /// <summary>
    /// If the panel is disabled because a parent went inactive, it also deactivates itself, so it
    /// stays closed when the parent returns.
    /// </summary>
    void OnDisable()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
    public void Refresh()
    {
        step = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPStage);
        List<int> musics = StaticJson<StaticVersusRank>.Instance().GetCurCanUseMusic();

        // Iterates over the larger of the two counts so that leftover rows get hidden. For
        // example, 5 existing rows and 3 musics show rows 0 to 2 and hide rows 3 and 4.
        int len = Mathf.Max(curList.Count, musics.Count);
        for (int i = 0; i < len; i++)
        {
            UIMusicItem item = GetMusicItem(i);

            if (i < musics.Count)
            {
                ModelMusic m = StaticJson<StaticMusic>.Instance().GetMusic(musics[i]);
                item.Refresh(m);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Grows the pooled list one prefab instance at a time until index exists.
    /// </summary>
    UIMusicItem GetMusicItem(int index)
    {
        if (index < curList.Count)
        {
            return curList[index];
        }

        UIMusicItem item = KMTools.AddChild<UIMusicItem>(goParent, prbItem, true, false);
        curList.Add(item);

        return GetMusicItem(index);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void BtnClick()
    {
        if (gameObject.activeSelf)
        {
            BtnSound.PlayBtnCancel();
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            BtnSound.PlayBtnClick();
        }
    }
}
