/*
 * A floating "+amount" popup for one drop type. It listens to DropCtrl's gem or reborn drop event,
 * chosen by dropType, and replays its animation with the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDropInfo : MonoBehaviour
{
	[SerializeField] DropType dropType;
	[SerializeField] Animation anim;
    [SerializeField] Text txtDrop;

	void Start()
	{
		if (dropType == DropType.Gem)
		{
			DropCtrl.eventOnDrawDiamond 		+= OnDrop;	
		}
		else if (dropType == DropType.RebornToCurrent)
		{
			DropCtrl.eventOnDrawReborn 			+= OnDrop;	
		}	
	}

	void OnDestroy()
	{
		if (dropType == DropType.Gem)
		{
			DropCtrl.eventOnDrawDiamond 		-= OnDrop;	
		}
		else if (dropType == DropType.RebornToCurrent)
		{
			DropCtrl.eventOnDrawReborn 			-= OnDrop;	
		}	
	}

	void OnDrop(BasicValue bv)
	{
		if (gameObject.activeSelf)
		{
			// Gem drops always show, while reborn drops are skipped when a popup panel is open.
			// Stopping before Play restarts the animation when drops arrive quickly.
			if (dropType == DropType.Gem || !UIPopupCtrl.HasPanel())
			{
				anim.Stop();
				txtDrop.text = "+" + bv.ToString();
				anim.Play ();
			}
		}

    }
}
