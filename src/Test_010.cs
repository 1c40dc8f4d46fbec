/*
 * Test helpers; Start and Update are empty, so each method runs only when called.
 */
using UnityEngine;
public class Test_010 : MonoBehaviour
{
    public float testValue = 10f;
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",this.gameObject);
        double x = testValue;
        string value = x.ToString("E2");
        Debug.Log(value);

        // E2 pads the exponent to three digits: 10 gives 1.00E+001, so this yields 001, parsed as
        // 1; the sign is lost.
        string valueDeg = value.Substring(value.Length - 3);
        Debug.Log(valueDeg + " ------ " + int.Parse(valueDeg));
        
    }

    /// <summary>
    /// 使用 斐波那契公式求值
    /// </summary>
    /// <param name="n">第n个</param>
    /// <returns></returns>
    public double GetFibonacci(int n)
    {
        double fenmu = System.Math.Pow(5, 0.5);

        // Binet's formula, giving a near-integer double, e.g. about 55 for n = 10.
        return 1.0 / fenmu * (System.Math.Pow((1+ fenmu)/2,n) - System.Math.Pow((1- fenmu) /2, n));
    }

    public double GetSq(int n)
    {
        double value2  = System.Math.Pow(n, 2);
        // n = 2 gives -1/-5 = 0.2.
        return (1 + n - value2) / (1 - n - value2);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",this.gameObject);
        Debug.Log(TimeManager.GetDateTime("0").ToString());
    }
}
