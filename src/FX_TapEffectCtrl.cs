/*
 * Spawns a tap effect at the world position of each new touch and can drag a long-press effect
 * along with the pointer. LateUpdate skips the frame during the dancer flow, and a touch is
 * ignored when a UI object is selected or a SpriteButtonColor collider lies under it. Effects come
 * from a static pool that FX_TapEffect fills when disabled, and the prefab is used only when the
 * pool is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class FX_TapEffectCtrl : MonoBehaviour
{
    [SerializeField]
    private FX_TapEffect prbEffect;

    [SerializeField]
    private GameObject prbLongTapFx;
    private GameObject fxLongTap;

    public static FX_TapEffectCtrl instance;
    private bool isShowLongTap;
    /// <summary>
    /// Static so FX_TapEffect.AddToGc can reach it without an instance; cleared when the controller
    /// is destroyed.
    /// </summary>
    private static List<FX_TapEffect> gcList = new List<FX_TapEffect>();

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        gcList.Clear();
    }

	// Use this for initialization
	void Start ()
    {
	
	}

    void LateUpdate() {
        if (BattleFlow.IsDancerFlow())
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                if (EventSystem.current.currentSelectedGameObject) {
                    // Returns out of LateUpdate, so the remaining touches this frame and the
                    // long-tap follow step are skipped too.
                    return;
                }
                Vector3 worldPosition = Camera.main.ScreenToWorldPoint(touch.position);
                Vector3 cameraPos = Camera.main.transform.position;
                RaycastHit2D hit = Physics2D.Raycast((Vector2)worldPosition, Vector2.zero);
                if (hit && hit.collider.GetComponent<SpriteButtonColor>() != null)
                {
                    return;
                }
                FX_TapEffect fxTap = GetEffect();
                // Overrides the depth from ScreenToWorldPoint with a fixed z of -5.
                worldPosition.z = -5;
                fxTap.transform.position = worldPosition;
                fxTap.gameObject.SetActive(true);
            }
        }

        if (isShowLongTap) {
            // Follows Input.mousePosition, not a touch, every frame until HideLogTap clears the
            // flag.
            fxLongTap.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    FX_TapEffect GetEffect() {
        // Takes the oldest pooled effect first; it stays inactive until LateUpdate activates it.
        if (gcList.Count > 0) {
            FX_TapEffect fx = gcList[0];
            gcList.Remove(fx);
            return fx;
        }
        return KMTools.AddChild<FX_TapEffect>(gameObject, prbEffect);
    }

    public void ShowLongTap() {
        isShowLongTap = true;
        if (fxLongTap == null) {
            fxLongTap = KMTools.AddGameObj(gameObject, prbLongTapFx);
        }
        fxLongTap.SetActive(true);
    }

    public void HideLogTap() {
        isShowLongTap = false;
        if (fxLongTap) {
            fxLongTap.SetActive(false);
        }
    }

    public static void AddToGc(FX_TapEffect target) {
        gcList.Add(target);
    }

    /**************/
    // 标准菜单 //
    /********/
    #region KMDebug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    #endregion

    #region KMEditor
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
