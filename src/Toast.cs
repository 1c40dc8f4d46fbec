/*
 * Animates one toast text. SetText replays the panel's enter clip with the new text, while the
 * hero and QTE variants play an attack-text clip with their own font size and color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Toast : MonoBehaviour
{
	public const float DURING_LONG = 1.5f;
	public const float DURING_SHOR = 0.5f;
	private const string ENTER_KEY = "enter@ToastPanel";
	private const string EXIT_KEY = "exit@ToastPanel";

	[SerializeField]
	private Animation
		mAnim;
	public Text toastStr;

	void Start ()
	{
	}
	public void SetText(string str){
		// Stopping first lets a new message restart the clip even while the previous one is still
		// playing.
		mAnim.Stop ();
		toastStr.text = str;
		mAnim.Play (ENTER_KEY);
	}
	private void SetAtk(string str){
		mAnim.Stop ();
		toastStr.text = str;
		mAnim.Play ("Hero@AttackText");
		var trans = transform.localPosition;
		trans.x = UnityEngine.Random.Range (-20, 20);
		transform.localPosition = trans;
	}
	public void SetHeroAtk(string str){
		SetAtk (str);
		SetColorAndSize (25, Color.white);
	}
	public void SetQteAtk(string str){
		SetAtk (str);
		SetColorAndSize (35, new Color(1, 0.8235294f,0,1));
	}
	private void SetColorAndSize(int size,Color col){
		toastStr.fontSize = size;
		toastStr.color = col;

	}


}
