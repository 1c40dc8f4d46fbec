/*
 * Debug readout of the match result: starting one second after Start and then every second, it
 * copies the current combo, sumCombo and Exp from the PVPFinishManager singleton into three text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUIPvpFinished : MonoBehaviour
{
    [SerializeField]
    Text txtCurCombo;
	[SerializeField]
	Text txtMaxCombo;
	[SerializeField]
	Text txtExp;
    // Use this for initialization
    void Start()
    {
        // Refresh is invoked by its method name, so renaming it stops the updates with no compile
        // error.
        InvokeRepeating("Refresh", 1, 1);
    }

	void Refresh()
    {
        txtCurCombo.text = "cur:" + Singleton<PVPFinishManager>.instance.curCombo;
        txtMaxCombo.text = "max:" + Singleton<PVPFinishManager>.instance.sumCombo;
        txtExp.text = "exp:" + Singleton<PVPFinishManager>.instance.Exp;
    }
    void Update()
    {
      
    }

    #region 01.zenverix
    public void KMDebug()
    {
		Debug.Log(
			" ---------" + "KMDebug" + "----------"
			, gameObject);


    }
    public void KMEditor()
    {
		Debug.Log(
			" ---------" + "KMEditor" + "----------"
			, gameObject);


    }
    #endregion
}
