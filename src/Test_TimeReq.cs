using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public class Test_TimeReq : MonoBehaviour
{
    DateTime dateTime;
    public string url = "http://210.72.145.44/";
	// Use this for initialization
    IEnumerator Start()
    {
        var www = new WWW(url);
        // Yielding the WWW suspends Start until the download finishes, so text is ready.
        yield return www;
        Debug.Log(www.text);

    }



	// Update is called once per frame
	void Update ()
    {

	}

}
