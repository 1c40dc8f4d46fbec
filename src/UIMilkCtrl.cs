/*
 * Drives the scrolling row of milk images for the wheel: two UV scrollers and two UIMilksMover
 * strips share one speed. They idle at nullSpeed when no skill is active and halt on the selected
 * milk otherwise. MoveToCenter picks the nearest image to the right of posEndMilk and sets a speed
 * from its distance. Update then stops everything once that image reaches posEndMilk and plays the
 * sound for the matching skill. Strip positions are saved in PlayerPrefs when a skill arrives and
 * restored in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIMilkCtrl : MonoBehaviour
{
	public static UIMilkCtrl instance;

	public Transform moverStart;
	public Transform moverEnd;
	[SerializeField]
	private AutoUV2 uvUp,uvDown;
	[SerializeField]
	private UIMilksMover mover01,mover02;
	private const string PosKey01="M_Pos_1";
	private const string PosKey02="M_Pos_2";

	[SerializeField]
    private Image imgMilk;
	[SerializeField]
	private Transform posStartMilk;
	[SerializeField]
	private Transform posEndMilk;
	[SerializeField]
	private Image imgLight;
	[SerializeField]
	private Sprite[] sprs;


	private Image curSelImg;
	[SerializeField]
	private float nullSpeed = 0.2f;
	public bool isMoveFinished;



	void Awake ()
	{
		instance = this;
	}
	void Start ()
	{
		ModelPassiveSkillWheel skill = WheelSkillManager.instance.curSkill;
	    if (skill != null)
        {
			StopMove ();
			SetRes (skill.milkRes);
			imgMilk.enabled = true;
			imgMilk.transform.position = posEndMilk.transform.position;

			// 1000 is the default meaning nothing was saved, so a strip is only repositioned when
			// a position was stored.
			float posVal1 = PlayerPrefs.GetFloat (PosKey01, 1000);
			if (posVal1 != 1000) {
				mover01.SetToPosx (posVal1);
			}
			posVal1 = PlayerPrefs.GetFloat (PosKey02, 1000);
			if (posVal1 != 1000) {
				mover02.SetToPosx (posVal1);
			}
        }
        else
        {
			SetMoveNull ();
		
        }
		// The event is static, so the handler is removed again in OnDestroy to keep it from firing
		// on a destroyed object.
		WheelSkillManager.eventOnSkill+= OnSkill;
			
	}
	void OnDestroy(){
		WheelSkillManager.eventOnSkill -= OnSkill;
	}
	//停止移动
	void StopMove(){
		uvUp.SetSpeed (0,0);
		uvDown.SetSpeed (0,0);
		mover01.speed = 0;
		mover02.speed = 0;
	}
	//无技能移动
	void SetMoveNull(){
		uvUp.SetSpeed (nullSpeed,0);
		// The lower scroller runs in the opposite UV direction.
		uvDown.SetSpeed (-nullSpeed,0);
		mover01.speed =nullSpeed;
		mover02.speed = nullSpeed;
		imgLight.enabled = false;
	}
	//设置移速
	public void SetUvSpeed(float speed){
		uvUp.SetSpeed (speed,0);
		uvDown.SetSpeed (-speed,0);
		mover01.speed =speed;
		mover02.speed = speed;
	}
	void OnSkill(ModelPassiveSkillWheel m){
        if (m == null)
        {
			SetMoveNull ();
			
        }
        else
        {
			SetRes (m.milkRes);
			PlayerPrefs.SetFloat (PosKey01, mover01.transform.position.x);
			PlayerPrefs.SetFloat (PosKey02, mover02.transform.position.x);
        }
	}
	void SetRes(string resName){
		Sprite sprSel=null;
		for (int i = 0; i < sprs.Length; i++) {
			// Sprites are matched by name. With no match the sprite is set to null, but the light
			// is still enabled.
			if (sprs [i].name == resName) {
				sprSel = sprs [i];
				break;
			}
		}
		imgMilk.sprite = sprSel;
		imgLight.enabled = true;
	}
	public void MoveToCenter(){
		isMoveFinished = false;
		float maxx = 10000;
		foreach (Image item in mover01.imgs) {
			float posx = item.transform.position.x;
			if (posx>posEndMilk.position.x && posx < maxx) {
				maxx = posx;
				curSelImg = item;

			}
		}
		foreach (Image item in mover02.imgs) {
			float posx = item.transform.position.x;
			if (posx>posEndMilk.position.x && posx < maxx) {
				maxx = posx;
				curSelImg = item;
			}
		}
		// Speed is distance over 0.65, capped at 1.5: a gap of 0.39 gives 0.6, while a gap of 1.3
		// would give 2 and is capped.
		float dis = curSelImg.transform.position.x - posEndMilk.position.x;
		float disSpeedGo = 0.65f;
		float speedTarget = dis/disSpeedGo;
		if(speedTarget>1.5f){speedTarget=1.5f;}
		SetUvSpeed (speedTarget);

	}
	void Update ()
	{
		if (curSelImg != null) {
			if (curSelImg.transform.position.x <= posEndMilk.position.x) {
				StopMove ();
				GetMilk (curSelImg.sprite.name);
				curSelImg = null;

				isMoveFinished = true;
			}
		}
	}
	public void GetMilk(string resName){
		ModelPassiveSkillWheel mm = WheelSkillManager.instance.GetSkill (resName);

		// For example, templateID 2 plays "Bigbuff_R2".
		string nameSoung = "Bigbuff_R" + (mm.templateID);
		ZenveRix.SoundManager.PlaySound (nameSoung, transform.position);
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
