/*
 * A single enemy component that holds its stats in a ModelEnemy, takes damage, and reports its
 * death through the eventDead delegate. Init has to run before UnderAttack or IsDead, because
 * mData is only created there. Calling Init again reuses the same model and adds the
 * SpriteRenderer only once.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
    public delegate void DelDead(EnemyBase fb);
    public DelDead eventDead;

    SpriteRenderer sprite;

    public ModelEnemy mData { get; private set; }
    public bool isBoss { get; private set; }
    /// <summary>
    /// This can be called again to reuse this object for a new enemy; the existing model is
    /// re-initialised rather than replaced.
    /// </summary>
    public void Init(bool isBoss = false)
    {
        if (mData == null)
        {
            mData                       = new ModelEnemy();
        }

        this.isBoss                     = isBoss;
        mData.InitData(isBoss);
        Set();
    }

    void Set()
    {
        if (sprite == null)
        {
            sprite                      = gameObject.AddComponent<SpriteRenderer>();
        }
        transform.localScale 			= Vector3.one ;
    }

    public void UnderAttack(BasicValue atk)
	{
        if (IsDead())
        {
            return;
        }

		// While a boss flow is waiting to exit, hits are ignored, so the boss loses no HP during
		// that exit.
		if (BattleFlow.IsBossFlow() && BattleFlow.curFlow.IsWaitExit())
		{
            return;
		}

		mData.UnHP (atk);
		// Death is checked again after the damage, so eventDead fires on the hit that drops HP
		// below 1; any later hit returns at the first check.
		if (IsDead ())
		{
			Dead ();
		}
	}

	public bool IsDead()
	{
        // An enemy counts as dead when its HP is below 1, so a curHP of 0 is dead.
        return mData.curHP < new BasicValue(1);
	}
    
    public void SetInfo(bool isActiveTex , float scale = 1.0f)
	{
        // Scale is reset to one first so repeated calls don't compound; a scale of 2 gives
        // (2,2,2).
        transform.localScale			= Vector3.one;

		if (scale != 1.0f)
		{
			transform.localScale 		*= scale;
		}

        // This uses Unity's object truth test, so a missing or destroyed renderer is skipped.
        if (sprite                                  )
        {
            sprite.enabled                              = isActiveTex;
        }

	}

	public Vector3 GetSliderPos()
	{
		Vector3 p                       = Vector3.zero;
		
		if (isBoss)
		{
			p                               = ZenveRix.UIWorldPos.GetPos ("bossSlider" , transform);
		}
		else
		{
			p                               = ZenveRix.UIWorldPos.GetPos ("normalSlider" , transform);
		}

		return p;
	}

	void Dead()
	{
		if (eventDead != null)
		{
			eventDead (this);
		}
	}

    void Start()
    {
    }

    void Update()
    {
        
    }


	#region KMFUNC
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------" , gameObject);	 	 
    }

    public void KMEditor()
    {
		Debug.Log(" ---------KMEditor----------" , gameObject);	 	 
    }
	#endregion
   

}
