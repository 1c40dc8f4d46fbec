/*
 * Shows the current wheel skill's description and icon, kept in step with WheelSkillManager's
 * skill event, and handles the panel's open, close and claim buttons. Claiming runs the rewarded
 * ad, or skips it during the wheel tutorial step, and then activates fsmTarget with a start sound.
 * Opening swaps the background music and closing restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;


public class UIWheelPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject goParentSkill;
	[SerializeField]
	private Text txtSkillInfo;
	[SerializeField]
	private Image imgIcon;
	[SerializeField]
	private GameObject goParent;
	private ModelPassiveSkillWheel curSkill;
	[SerializeField]
	private GameObject fsmTarget;
	public static UIWheelPanel instance;
	[SerializeField]
	private Button[] btns;
	private string preMusicName;

	void Awake ()
	{
		instance = this;
	}
	void Start ()
	{
		ModelPassiveSkillWheel skill = WheelSkillManager.instance.curSkill;
        if (skill != null)
        {
            goParentSkill.SetActive(true);
            txtSkillInfo.text = skill.SkillDesc;
            if (imgIcon)
            {
                imgIcon.sprite = skill.skill.sprIcon;
            }
            curSkill = skill;
        }
        else
        {
            goParentSkill.SetActive(false);
        }
        WheelSkillManager.eventOnSkill += OnSkill;
	}
	void OnDestroy(){
		WheelSkillManager.eventOnSkill -= OnSkill;
	}
	void OnEnable(){
	}




	void Refresh ()
	{
        OnSkill(curSkill);
	}
	/// <summary>
	/// Gates BtnGet and the hiding in BtnCloce. It is set through SetButtonEnable, which also
	/// recolors the buttons.
	/// </summary>
	private bool isBtnEnable=true;


	void OnSkill (ModelPassiveSkillWheel m)
	{
		curSkill = m;
		if (m != null) {
			goParentSkill.SetActive(true);
			txtSkillInfo.text = m.SkillDesc;
			if (imgIcon) {
				imgIcon.sprite = m.skill.sprIcon;

			}
		}
        else
        {
            goParentSkill.SetActive(false);
		}
		
	}


	//领取
	public void BtnGet ()
	{
		if (isBtnEnable) {
			BtnSound.PlayBtnClick ();

			// During the wheel tutorial stage the reward is granted at once, without an ad.
			if (ZenveRix.LocalInt<GuideData,ED_Guide>.instance.GetCurBaseStage()==ED_Guide.Wheel) {
				AdCallBack ();
				return;
			}

			AdsDataManager.instance.ShowAwardAd (AdCallBack);
		}
	}
	void AdCallBack(){
		fsmTarget.gameObject.SetActive (true);
		ZenveRix.SoundManager.PlaySound ("Bigbuff_Start", transform.position);
		UnityEngine.Analytics.Analytics.CustomEvent ("ad_milk_reward");
	}
	public void PlaySoundLoop(){
		ZenveRix.SoundManager.PlaySound ("Bigbuff_Loop", transform.position, 99);
	}
	public void PlaySoundEnd(){
		ZenveRix.SoundManager.StopSound ("Bigbuff_Loop");
		ZenveRix.SoundManager.PlaySound ("Bigbuff_End", transform.position);

	}
	public void BtnCloce ()
    {
		if (isBtnEnable) {
			goParent.SetActive (false);
		}
			// The music is restored and the back sound stopped even when the buttons are disabled
			// and the panel stays open.
			BGMCtrl.FadeIn(preMusicName);
			ZenveRix.SoundManager.StopSound ("Bigbuff_Back");
	}
	public void OpenPanel()
    {
		goParent.SetActive (true);
		if (curSkill != null) {
			OnSkill (curSkill);
		}
			// The previous track name is saved before switching, so BtnCloce can fade back to it.
			preMusicName = BGMCtrl.curSoundName;
			BGMCtrl.FadeIn("Bigbuff_Back");
	}

	public bool IsShow(){return goParent.activeSelf;}

	void OnDisable ()
	{
		// Whenever this component is disabled, fsmTarget is switched off, undoing the activation
		// from AdCallBack.
		fsmTarget.SetActive (false);
	}

	public void SetButtonEnable (bool isEnable)
	{
		isBtnEnable = isEnable;
		for (int i = 0; i < btns.Length; i++) {
			KMUITools.SetButtonColor (btns [i],isEnable);
		}
	}

	#region KMEditor
	public void KMDebug (){
		Debug.Log (" ---------KMDebug----------", gameObject);
	}
	public void KMEditor (){
		Debug.Log (" ---------KMEditor----------", gameObject);
	}

	#endregion
}
