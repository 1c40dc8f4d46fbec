using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

/// <summary>
/// UIDanceDBall.cs
/// UI跳舞 D阶实例
/// UI Danch D Level Instance
/// </summary>
public class UIDanceDBall : MonoBehaviour {
	/// <summary>
	/// isEnter is written here but never read in this class.
	/// </summary>
	public bool isEnter;//是否进入状态
	public int enterCombo=19;//进入连击
	[SerializeField]
	GameObject goFSM;//有限状态机 显示
	public GameObject goEf;//显示的特效
	List<GameObject> efs=new List<GameObject>();//当前创建的特效

	void Start () {
		ComboManager.eventOnCombo+=OnCombo;//事件 连击
		UIDanceBackGroundCtrl.eventOnPlayFinish+=OnFinish;//动画完成
	}
	
	void OnDestroy(){
		ComboManager.eventOnCombo-=OnCombo;//事件 连击
		UIDanceBackGroundCtrl.eventOnPlayFinish-=OnFinish;//动画完成
	}

	void OnDisable(){
		HideFsm();
		ClearAllEf();
	}

	void OnCombo(int com){
		// The threshold is strict, so the default of 19 activates the effect from a combo of 20.
		if(com > enterCombo){
			isEnter=true;
			// The FSM object is only switched on here; dropping below the threshold does not hide
			// it. It is hidden only when this object is disabled.
			if(!goFSM.activeSelf){
				goFSM.SetActive(true);
			}
		}else{
			isEnter=false;
		}
	}

	/// <summary>
	/// 动画结束刷新
	/// </summary>
	void OnFinish(){
		isEnter=false;
	}
	
	/// <summary>
	/// 隐藏FSM动画
	/// </summary>
	public void HideFsm(){
		if(goFSM){
			goFSM.SetActive(false);
		}
	}

	/// <summary>
	/// 创建特效
	/// </summary>
	public void CreateEf(){
		GameObject go=KMTools.AddGameObj(gameObject,goEf,true,false);
		go.SetActive(true);
		efs.Add(go);
		// 销毁
		Destroy(go,7);
	}

	/// <summary>
	/// 清空特效
	/// </summary>
	public void ClearAllEf(){
		for (int i = 0; i < efs.Count; i++) {
			if(efs[i]!=null){
				Destroy(efs[i]);
			}
		}
		efs.Clear();
	}

}
