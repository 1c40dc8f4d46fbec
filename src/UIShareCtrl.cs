/*
 * Drives a share card in four steps. A Refresh overload shows one content panel (role, rank, win
 * streak or rank box) and sets the share title and text. BtnShare then starts a coroutine that
 * hides gosHideByShare and waits for end of frame. The coroutine captures the card's screen
 * rectangle as a PNG, saves it under persistentDataPath and hands the path to ShareManager. The
 * card size and offset are scaled from a 720x1280 reference layout to the actual screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using ZenveRix;

public class UIShareCtrl : MonoBehaviour {

    [SerializeField]
    UIRoleItem roleItem;
    [SerializeField]
    UIVersusRankItem versusItem;
    [SerializeField]
    UIVersusRankItem versusBoxItem;
    [SerializeField]
    GameObject goWinStreak;
    [SerializeField]
    Text txtWinStreak;
    [SerializeField]
    RectTransform rectCap;

    [SerializeField]
    Image imgTest;

    /// <summary>
    /// Deactivated during capture so they stay out of the picture, then reactivated after the share
    /// call.
    /// </summary>
    [SerializeField]
    GameObject[] gosHideByShare;

    /// <summary>
    /// Set by the most recent Refresh; sharing before any Refresh passes null title and text.
    /// </summary>
    private string title;
    private string text;

    /// <summary>
    /// Reference resolution for the scale factor; defSize is the card's pixel size at that
    /// resolution.
    /// </summary>
    [DisableEdit] [SerializeField]
    private Vector2 re = new Vector2 (720, 1280);
    [DisableEdit] [SerializeField]
    private Vector2 defSize = new Vector2 (563, 1001);
    /// <summary>
    /// These fields keep the last capture's intermediate values visible in the inspector;
    /// TakeScreenShot writes them and Reset zeroes them.
    /// </summary>
    [DisableEdit] [SerializeField]
    private int width;
    [DisableEdit] [SerializeField]
    private int height;
    [DisableEdit] [SerializeField]
    private float startX;
    [DisableEdit] [SerializeField]
    private float startY;

    [DisableEdit] [SerializeField]
    private Vector2 temp;
    [DisableEdit] [SerializeField]
    private float bili;
    [DisableEdit] [SerializeField]
    private Vector2 screen;

    // Use this for initialization
    void Start () {

    }

    public void Refresh (ModelRole m) {
        roleItem.gameObject.SetActive (true);
        versusItem.gameObject.SetActive (false);
        goWinStreak.SetActive (false);
        versusBoxItem.gameObject.SetActive (false);
        roleItem.Show (m);
        title = "青春尬舞院之角色";
        text = m.Info + "    ---" + m.roleName;
    }

    public void Refresh (ModelVersusRank m) {
        roleItem.gameObject.SetActive (false);
        versusItem.gameObject.SetActive (true);
        goWinStreak.SetActive (false);
        versusBoxItem.gameObject.SetActive (false);
        versusItem.Refresh (m);
        title = "青春尬舞院段位";
        text = "我在尬舞界到达了" + m.StageName + "，等你来战";
    }

    public void Refresh (int pvpWinStreak) {
        roleItem.gameObject.SetActive (false);
        versusItem.gameObject.SetActive (false);
        goWinStreak.SetActive (true);
        versusBoxItem.gameObject.SetActive (false);
        if (txtWinStreak) {
            txtWinStreak.text = pvpWinStreak + string.Empty;
        }
        title = "青春尬舞院周赛信封";
        text = "我在尬舞界获得了" + pvpWinStreak + "连胜，人挡尬人，佛挡尬佛！";
    }

    public void RefreshBox (ModelVersusRank m) {
        roleItem.gameObject.SetActive (false);
        versusItem.gameObject.SetActive (false);
        goWinStreak.SetActive (false);
        versusBoxItem.gameObject.SetActive (true);
        versusBoxItem.Refresh (m);
        title = "青春尬舞院周赛信封";
        text = m.BoxName + string.Empty;
    }

    /// <summary>
    /// Only starts the coroutine; the capture and share happen after the current frame has
    /// rendered.
    /// </summary>
    public void BtnShare () {
        StartCoroutine (TakeScreenShot ());
    }

    [ContextMenu ("重置")]
    void Reset () {
        width = 0;
        height = 0;
        startX = 0;
        startY = 0;
        temp = Vector2.zero;
        screen = Vector2.zero;
    }

    IEnumerator TakeScreenShot () {
        screen = new Vector2 (Screen.width, Screen.height);
        for (int i = 0; i < gosHideByShare.Length; i++) {
            gosHideByShare[i].SetActive (false);
        }

        // ReadPixels needs the finished frame, and the hidden objects must already be gone from
        // it.
        yield return new WaitForEndOfFrame ();
        RectTransform rectT = rectCap;
        var bX = screen.x / re.x;
        var bY = screen.y / re.y;

        // Picks whichever axis ratio is closer to 1. On 1080x2160, bX is 1.5 and bY is 1.6875, so
        // the factor is 1.5. The width becomes 844, because Convert.ToInt32 rounds 844.5 to even,
        // and the height becomes 1502.
        if (Mathf.Abs (bX - 1) < Mathf.Abs (bY - 1)) {
            bili = bX;
        } else {
            bili = bY;
        }
        width = Convert.ToInt32 (defSize.x * bili);
        height = Convert.ToInt32 (defSize.y * bili);
        temp = rectT.transform.localPosition * bili;
        // Centers the card on screen, then shifts it by the capture rect's local position scaled
        // by the same factor. ReadPixels counts from the bottom-left, so a positive y moves the
        // rectangle up.
        startX = screen.x / 2 - width / 2f + temp.x;
        startY = screen.y / 2 - height / 2f + temp.y;

        //截图
        Texture2D tex = new Texture2D (width, height, TextureFormat.RGBA32, false);
        tex.ReadPixels (new Rect (startX, startY, width, height), 0, 0);
        tex.Apply ();

        //转化PNG保存图片
        byte[] bytes = tex.EncodeToPNG ();
        Destroy (tex);
        // Round-trips through Base64 to decode into a new texture for the preview. LoadImage
        // resizes the 1x1 texture to the PNG's size.
        string imgsrc = Convert.ToBase64String (bytes);

        //实例一个Texture
        Texture2D scrnShot = new Texture2D (1, 1, TextureFormat.RGB24, false);
        scrnShot.LoadImage (Convert.FromBase64String (imgsrc));
        //创建播放时应该显示的图  
        Sprite sprite = Sprite.Create (scrnShot, new Rect (0, 0, scrnShot.width, scrnShot.height), new Vector2 (0.5f, 0.5f));

        if (imgTest) {
            imgTest.sprite = sprite;
        }

        print (Application.persistentDataPath);

        //保存图片，通过第三方分享截图
        string path = Application.persistentDataPath + "/Share.png";
        // Every share overwrites the same file.
        System.IO.File.WriteAllBytes (path, bytes);

        // The local file path goes in as the image url argument of Share.
        ShareManager.instance.Share (title, text, path);

        for (int i = 0; i < gosHideByShare.Length; i++) {
            gosHideByShare[i].SetActive (true);
        }
    }
}
