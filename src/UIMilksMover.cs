/*
 * Scrolls one strip of milk images left each frame. Once its end item passes the controller's
 * moverEnd, the strip jumps to the partner strip's end item, so the two strips loop endlessly. An
 * optional tStage follows along with the x offset recorded in Init.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIMilksMover : MonoBehaviour
{
	[SerializeField]
	private Transform endItem;
	[SerializeField]
	private UIMilksMover joinTarget;
    public float speed;
	[SerializeField]
	private Transform tStage;
	private bool isInit;
	private Vector3 startPos;
	[SerializeField]
	private float fixSpeedFactor=1.1f;//矫正速度



	public Image[] imgs;
	private static UIMilkCtrl ctrl { get { return UIMilkCtrl.instance; } }
	void Start ()
	{
		Init ();
	}
	void Init(){
		if (!isInit && tStage) {
			isInit = true;
			startPos = transform.position;
			startPos.x -= tStage.position.x;

		}
	}
	public void SetToPosx(float x){
		Init ();
		var poss = transform.position;
		poss.x = x;
		transform.position = poss;
		if (tStage) {
			// Keeps the offset from Init: if the strip was at x 5 and the stage at 2, startPos.x
			// is 3, so moving the strip to 4 puts the stage at 1.
			var posx = -startPos.x + poss.x;
			poss = tStage.position;
			poss.x = posx;
			tStage.position = poss;
		}
	}
	void Update ()
	{
		if (speed != 0) {
			var pos = transform.position;
			pos.x -= Time.deltaTime * speed *fixSpeedFactor;
			transform.position = pos;
			if (endItem.position.x < ctrl.moverEnd.position.x) {
				pos.x = joinTarget.endItem.position.x;
				transform.position = pos;
			}
			if (tStage) {
				var posx = -startPos.x + pos.x;
				pos = tStage.position;
				pos.x = posx;
				tStage.position = pos;
			}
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
