/*
 * Pool of floating damage toasts created once in Start and reused round-robin. Tap, QTE and
 * auto-attack events each write the latest value into the next toast, and critical normal taps are
 * shown as QTE toasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroAtkInfo : MonoBehaviour
{
    [SerializeField]
	private Toast prbToast;
	private Toast[] toasts;

	private int mIndex;
	/// <summary>
	/// The setter wraps to 0 at the array length, so curIndex++ hands out the current slot and then
	/// advances; e.g. with 5 toasts, slot 4 is used and the index returns to 0.
	/// </summary>
	private int curIndex
	{
		get
		{
			return mIndex;
		}
		set
		{
			mIndex = value;
			if(mIndex >= toasts.Length)
			mIndex = 0;
			
		}
	}

    [SerializeField]
    private int limitCount = 5;

    void Start ()
    {
		// The toasts are built before the handlers are added below, since every handler indexes
		// this array.
		toasts = new Toast[limitCount];
		for(int i = 0; i< limitCount; ++i)
		{
			Toast toast = KMTools.AddChild<Toast>(gameObject, prbToast, true, false);
			toasts[i] = toast;
		}

        BattleManager.eventOnNormal += OnNormal;
        BattleManager.eventOnQTE += OnQte;
		Hero.eventOnAutoAttack += OnBabyAtk;
    }

	void OnDestroy()
	{
		BattleManager.eventOnNormal -= OnNormal;
        BattleManager.eventOnQTE -= OnQte;
		Hero.eventOnAutoAttack -= OnBabyAtk;
	}

    void OnNormal()
    {
		if(Hero.isCrit)
		{
			OnQte();
		}else{
			toasts[curIndex ++].SetHeroAtk(string.Empty + BattleManager.instance.lastTapValue);
		}
    }

    void OnQte()
    {
		toasts[curIndex ++].SetQteAtk(string.Empty + BattleManager.instance.lastTapValue);
    }

	void OnBabyAtk(BasicValue bv)
	{
		toasts[curIndex ++].SetHeroAtk(string.Empty + bv);
	}

	void Update ()
    {

    }

    // 开发者工具 
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
