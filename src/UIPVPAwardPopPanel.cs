/*
 * Shows a rank reward popup. On enable it displays the previous rank with the current rank's
 * music. Refresh then runs a two-step animation: the old-box clip plays, RefreshNew is invoked
 * after that clip's length to swap in the current rank and play the new-box clip, and Finished
 * re-enables the button once that clip's length has passed.
 */
using UnityEngine.UI;
using UnityEngine;
using ZenveRix;
public class UIPVPAwardPopPanel : MonoBehaviour
{
	[SerializeField]UIVersusRankItem item;
	[SerializeField]Animation ani;
    [SerializeField]Button button;
    [SerializeField]
    UIPvpTitleInfo uiTitle;

    void Start()
    {

    }

    void OnEnable()
    {
        ModelVersusRank m = UIStage_VS.preModelRank;
        item.Refresh(m);
        item.RefreshMusic(Singleton<PVPPlayerManager>.instance.modelRank);
        Debug.Log("刷新了老箱子");
        uiTitle.Refresh();
    }

    void Finished()
    {
        button.enabled = true;
    }

    void RefreshNew()
    {
        ModelVersusRank m = Singleton<PVPPlayerManager>.instance.modelRank;
        item.Refresh(m);
        Debug.Log("变成了新箱子");
        ani.Stop();
        ani.Play("NewBoxGather@Box");
        ani.Sample();
        float time = ani.GetClip("NewBoxGather@Box").length;

        // Invoke calls by method name, so renaming Finished or RefreshNew breaks the chain without
        // a compile error.
        Invoke("Finished", time);
    }

    [ContextMenu("Refresh!")]
    public void Refresh()
    {
        Debug.Log("调用了刷新");
        float time = ani.GetClip("OldBoxGather@Box").length;
        ani.Stop();
        ani.Play("OldBoxGather@Box");
        ani.Sample();

        Invoke("RefreshNew", time);
    }

    public void OnClick()
    {
        Singleton<PVPDropManager>.instance.ShowAward();
        UIPopWindow.Hide(gameObject);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
