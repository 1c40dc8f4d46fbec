/*
 * Reveals the contents of one reward box step by step. Refresh stores the money and role
 * dictionaries, resets the cursors and starts WaitForOpen. That coroutine shakes the box and,
 * unless a tap comes first, calls ShowNext itself after two 1.4 s waits. The first ShowNext opens
 * the box and shows the first reward after waitForTime. Each later call shows the next money
 * entry, then the next role entry, and returns true once both are used up. isWaitForInternal and
 * isWaitForPlay make ShowNext refuse to advance, and isWaitForOpen tells the coroutine whether a
 * tap already took over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class UIBoxShowOne : MonoBehaviour
{

    /// <summary>
    /// 奖励弹出动画
    /// </summary>
    [SerializeField]
    private Animation animAward;
    /// <summary>
    /// 奖励像箱子里面的飞出来
    /// </summary>
    [SerializeField]
    private Animation animFx;
    /// <summary>
    /// 宝箱动画 
    /// </summary>
	[SerializeField]
	private Animation animBox;

    /// <summary>
    /// 宝箱图标
    /// </summary>
    [SerializeField]
    private Image imgBox;
    /// <summary>
    /// 宝箱打开的图片
    /// </summary>
    [SerializeField]
    private Image imgBoxOpenForward;
    /// <summary>
    /// 宝箱打开的图片，底部
    /// </summary>
    [SerializeField]
    private Image imgBoxOpenBackward;
    /// <summary>
    /// When true, SetIcon also resizes all three box images to their sprites' native size.
    /// </summary>
    [SerializeField]
    private bool isSetSize;

    /// <summary>
    /// 后方光
    /// </summary>
    [SerializeField]
    private GameObject[] goFx;
    /// <summary>
    /// Glow picked from goFx by SetIconAndFx and shown when the box opens; it keeps its previous
    /// value when no name matches.
    /// </summary>
    private GameObject curFx;

    /// <summary>
    /// 奖励弹出来时候的光
    /// </summary>
    [SerializeField]
    private GameObject openFx;

    /// <summary>
    /// Resolved on every access; supplies the prefabs from which the reward views are made.
    /// </summary>
    private UIBoxContentPanel ctrl { get { return UIBoxContentPanel.instance; } }

    /// <summary>
    /// Created on first use under animAward's object and then reused; each is hidden on Refresh and
    /// whenever the other kind of reward is shown.
    /// </summary>
    private UIMoneyItem itemMoney;
    private UIRoleItem itemRole;
    /// <summary>
    /// Rewards to reveal, set by Refresh; dictMoney may be null, but Next reads dictRole.Count with
    /// no null check.
    /// </summary>
    private Dictionary<ModelRole, int> dictRole;
    private Dictionary<SpriteRes.ResType, string> dictMoney;



    void Start()
    {
    }



    /// <summary>
    /// Index of the next money entry and the next role entry to show; Refresh resets both to 0.
    /// </summary>
    private int curMoneyIndex;
    private int curRoleIndex;

    /// <summary>
    /// False until PlayBoxAnim first runs; decides whether ShowNext opens the box or advances to
    /// the next reward.
    /// </summary>
    private bool isOpenBox;


    [SerializeField]
    private float waitForTime = 0.01f;

    /// <summary>
    /// Sets the box sprites, then takes the first goFx object whose GameObject name equals fxName.
    /// </summary>
    public void SetIconAndFx(string boxName, string fxName) {
        SetIcon(boxName);
        for (int i = 0; i < goFx.Length; i++)
        {
            if (goFx[i].name == fxName)
            {
                curFx = goFx[i];
                break;
            }
        }
    }
    public void SetIcon(string boxName)
    {
        imgBox.sprite = SpriteRes.GetBoxSpr(boxName);
        imgBox.enabled = true;

        imgBoxOpenForward.sprite = SpriteRes.GetBoxOpenSprForward(boxName);
        imgBoxOpenForward.enabled = true;

        imgBoxOpenBackward.sprite = SpriteRes.GetBoxOpenSprBackward(boxName);
        imgBoxOpenBackward.enabled = true;

        if (isSetSize)
        {
            imgBox.SetNativeSize();
            imgBoxOpenBackward.SetNativeSize();
            imgBoxOpenForward.SetNativeSize();
        }
    }
    /// <summary>
    /// Hides the three box images without clearing their sprites.
    /// </summary>
    public void SetIconNull()
    {
        imgBox.enabled = false;
        imgBoxOpenForward.enabled = false;
        imgBoxOpenBackward.enabled = false;
    }
    /// <summary>
    /// 是否是抽出来未领取的
    /// </summary>
    private bool isShowByNoGet;
    private void SetShowType(bool showByNoGet)
    {
        isShowByNoGet = showByNoGet;
    }


    /// <summary>
    /// Resets all reveal state before a new box: cursors to 0, box closed, both reward views and
    /// every glow hidden, and ShowOneHide played on the award view. The coroutine is kept in
    /// playOpenIEnumerator so that ShowNext can stop it when the player taps early.
    /// </summary>
    public void Refresh(Dictionary<ModelRole, int> dictRole, Dictionary<SpriteRes.ResType, string> dictMoney = null, bool isShowByNoGet = false)
    {
        this.dictMoney = dictMoney;
        this.dictRole = dictRole;
        curMoneyIndex = 0;
        curRoleIndex = 0;
        isOpenBox = false;
        if (itemRole) {
            itemRole.gameObject.SetActive(false);
        }
        if (itemMoney) { itemMoney.gameObject.SetActive(false); }
        for (int i = 0; i < goFx.Length; i++) {
            goFx[i].SetActive(false);
        }
        SetShowType(isShowByNoGet);
        animAward.Play("ShowOneHide");
        playOpenIEnumerator = WaitForOpen();
        StartCoroutine(playOpenIEnumerator);
    }

    private IEnumerator playOpenIEnumerator;
    private bool isWaitForOpen;
    /// <summary>
    /// Set from outside. While it is true, WaitForOpen hides the open-box images, skips the first
    /// shake and sound, and holds, and ShowNext returns false.
    /// </summary>
    public bool isWaitForInternal;
    IEnumerator WaitForOpen()
    {
        if (isWaitForInternal)
        {
            imgBoxOpenBackward.gameObject.SetActive(false);
            imgBoxOpenForward.gameObject.SetActive(false);

        }
        else
        {
            animBox.Play("Shake@Box");
            ZenveRix.SoundManager.PlaySound("Box_Appear", transform.position, 0, 0, 0);
        }
        gameObject.SetActive(true);
        isWaitForOpen = true;
        // Polled once per frame; the timed shake and the automatic open start only after the flag
        // is cleared.
        while (isWaitForInternal)
        {
            yield return null;
        }
        // Timeline after release: a shake at 1.4 s and the automatic open at 2.8 s. Each step is
        // skipped if ShowNext has already cleared isWaitForOpen.
        yield return new WaitForSeconds(1.4f);
        if (isWaitForOpen)
        {
            animBox.Play("Shake@Box");
        }
        yield return new WaitForSeconds(1.4f);
        if (isWaitForOpen)
        {
            ShowNext();
        }
        isWaitForOpen = false;
    }



    /// <summary>
    /// Returns true only when every reward has been shown. Example with one money entry and two
    /// roles, letting each award animation finish: call 1 opens the box and the money appears after
    /// waitForTime, calls 2 and 3 show the roles, and call 4 returns true. A call made while the
    /// award animation is still playing only jumps it to ShowOneFinished.
    /// </summary>
    public bool ShowNext()
    {
        if (isWaitForInternal) {
            return false;//动画未等待完成
        }
        if (isWaitForPlay)
        {
            return false;//动画未等待完成

        }

        if (isWaitForOpen)
        {
            if (playOpenIEnumerator != null)
            {
                StopCoroutine(playOpenIEnumerator);
            }
            isWaitForOpen = false;
        }
        // The first accepted call only opens the box. The first reward comes from WaitForPlay,
        // which blocks further calls during the delay.
        if (!isOpenBox)
        {
            PlayBoxAnim();
            StartCoroutine(WaitForPlay(waitForTime));
            return false;
        }

        return Next();
    }
    /// <summary>
    /// Next's result is discarded here, so with both dictionaries empty the box opens and nothing
    /// is shown. animFx is restarted from the beginning for the first reward.
    /// </summary>
    IEnumerator WaitForPlay(float waitTime)
    {
        isWaitForPlay = true;
        yield return new WaitForSeconds(waitTime);
        Next();

        animFx.Stop();
        animFx.Play();
        isWaitForPlay = false;
    }
    private bool Next()
    {
        if (animAward.isPlaying)
        {
            animAward.Play("ShowOneFinished");
            return false;
        }

        if (dictMoney != null && dictMoney.Count > curMoneyIndex)
        {//显示钱
            // Keys and Values are copied on each call; both enumerate in the same order, so the
            // same index pairs a type with its amount.
            List<SpriteRes.ResType> lType = new List<SpriteRes.ResType>(dictMoney.Keys);
            List<string> lVale = new List<string>(dictMoney.Values);

            ShowMoney(lType[curMoneyIndex], lVale[curMoneyIndex]);
            PlayBoxAnim();
            curMoneyIndex++;
            return false;
        }
        // Roles come only after every money entry has been shown.
        if (dictRole.Count > curRoleIndex)
        {//显示角色
            List<ModelRole> lRole = new List<ModelRole>(dictRole.Keys);
            List<int> lcount = new List<int>(dictRole.Values);
            ShowRole(lRole[curRoleIndex], lcount[curRoleIndex]);
            curRoleIndex++;
            PlayBoxAnim();
            return false;
        }
        return true;
    }

    private bool isWaitForPlay;
    /// <summary>
    /// 播放宝箱相关动画
    /// </summary>
    private void PlayBoxAnim()
    {
        // On the first call this opens the box: the open glow and the selected goFx glow turn on,
        // and the open animation and sound play. Later calls play the tap animation and item sound
        // for each reward.
        if (isOpenBox)
        {
            animBox.Play("OpenTap@Box");
            ZenveRix.SoundManager.PlaySound("Item_Appr", transform.position, 0, 0, 0);
        }
        else
        {
            openFx.gameObject.SetActive(true);
            isOpenBox = true;
            animBox.Play("Open@Box");
            if (curFx != null)
            {
                curFx.SetActive(true);
            }

            ZenveRix.SoundManager.PlaySound("Box_Open", transform.position, 0, 0, 0);
        }
    }

    private void ShowRole(ModelRole m, int count)
    {
        // Play followed by Stop rewinds the ShowOne clip, so the Play after the view is filled
        // starts it from the beginning.
        animAward.Play("ShowOne");
        animAward.Stop();
        if (itemRole == null)
        {
            itemRole = KMTools.AddChild<UIRoleItem>(animAward.gameObject, ctrl.prbRoleItem);
        }

        // Rewards that were drawn but not yet taken use the forced display path, and the same flag
        // is passed to SetTakeCount.
        if (isShowByNoGet)
        {
            itemRole.ForceShow(m);
            itemRole.RefreshNewRoleByBox();
        }
        else
        {
            itemRole.Show(m);
        }
        itemRole.SetTakeCount(count, isShowByNoGet);
        itemRole.gameObject.SetActive(true);

        // Quality 1 and quality 2 each get their own sound; every other value uses the normal card
        // sound.
        if (m.quality == 1)
        {
            ZenveRix.SoundManager.PlaySound("Box_CardSuper", transform.position, 0, 0, 0);
        }
        else if (m.quality == 2)
        {
            ZenveRix.SoundManager.PlaySound("Box_CardElite", transform.position, 0, 0, 0);

        }
        else
        {
            ZenveRix.SoundManager.PlaySound("Box_CardNormal", transform.position, 0, 0, 0);
        }
        animAward.Play("ShowOne");
        if (itemMoney != null)
        {
            itemMoney.gameObject.SetActive(false);
        }
    }
    private void ShowMoney(SpriteRes.ResType tp, string count)
    {
        animAward.Play("ShowOne");
        animAward.Stop();
        if (itemMoney == null)
        {
            itemMoney = KMTools.AddChild<UIMoneyItem>(animAward.gameObject, ctrl.prbMoneyItem);
        }
        itemMoney.Refresh(tp, count);
        itemMoney.gameObject.SetActive(true);

        // Only Gold and Gem play a sound; other resource types appear silently.
        if (tp == SpriteRes.ResType.Gold)
        {
            ZenveRix.SoundManager.PlaySound("Box_Cash", transform.position, 0, 0, 0);
        }
        else if (tp == SpriteRes.ResType.Gem)
        {
            ZenveRix.SoundManager.PlaySound("Box_Diamond", transform.position, 0, 0, 0);
        }
        animAward.Play("ShowOne");
        if (itemRole)
        {
            itemRole.gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }


    /// <summary>
    /// Box name used by the KMDebug context menu to preview SetIcon in the editor.
    /// </summary>
    [SerializeField]
    private string textIcon = string.Empty;

    [ContextMenu("设置图标")]
    public void KMDebug()
    {
        SetIcon(textIcon);
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
