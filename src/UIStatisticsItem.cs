/*
 * One row of the statistics panel. Init stores the statistic and sets its label from
 * UIStatisticsCtrl.GetDesc, and RefreshValue writes the value text. Both skip unassigned labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsItem : MonoBehaviour
{
	public E_Statistic e_Type;
	public Text txtName;
	public Text txtValue;
	public void Init(E_Statistic e)
	{
		e_Type = e;
		if (txtName)
		{
			txtName.text = UIStatisticsCtrl.GetDesc(e);
		}
	}
	public void RefreshValue(string text)
	{
		if (txtValue)
		{
			txtValue.text = text;
		}
	}
	void Update()
	{
	}

	public void KMDebug()
	{
		Debug.Log(" ---------KMDebug----------", gameObject);
	}

	public void KMEditor()
	{
		Debug.Log(" ---------KMEditor----------", gameObject);
	}
}
