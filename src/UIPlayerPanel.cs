/*
 * Player info panel that holds references to name and damage texts; Start and Refresh are empty,
 * so nothing here writes to them.
 */
using UnityEngine;
using UnityEngine.UI;

/** 
 * UIPlayerPanel
 * 显示玩家信息 
 */
public class UIPlayerPanel : MonoBehaviour
{
	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtDamage;

	void Start () {
		
	}

	public void Refresh()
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
