/*
 * Wraps a double as a game currency amount with arithmetic and comparison operators, parses
 * suffixed strings such as "1.5K", and formats values back into that short form. The static unit
 * list maps each suffix to a power of 1000 by its index, so both the string constructor and
 * getValue depend on its order. Binary subtraction never goes below zero. The comparison operators
 * all delegate to isEnough, isEqual and isBigger.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class BasicValue
{
	/// <summary>
	/// Each entry is the suffix for one power of 1000: index 0 means a multiplier of 1, index 1
	/// ("K") means 1000, and index 5 ("aa") means 1e15. Parsing and formatting both look suffixes
	/// up by position, so the entries must stay in this order.
	/// </summary>
	public static List<string> unit;
	static BasicValue(){
		unit = new List<string> ();
		unit.Add("$");
		unit.Add("K");
		unit.Add("M");
		unit.Add("B");
		unit.Add("T");
		unit.Add("aa");
		unit.Add("bb");
		unit.Add("cc");
		unit.Add("dd");
		unit.Add("ee");
		unit.Add("ff");
		unit.Add("gg");
		unit.Add("hh");
		unit.Add("ii");
		unit.Add("jj");
		unit.Add("kk");
		unit.Add("ll");
		unit.Add("mm");
		unit.Add("nn");
		unit.Add("oo");
		unit.Add("pp");
		unit.Add("qq");
		unit.Add("rr");
		unit.Add("ss");
		unit.Add("tt");
		unit.Add("uu");
		unit.Add("vv");
		unit.Add("ww");
		unit.Add("xx");
		unit.Add("yy");
		unit.Add("zz");
		unit.Add("AA");
		unit.Add("BB");
		unit.Add("CC");
		unit.Add("DD");
		unit.Add("EE");
		unit.Add("FF");
		unit.Add("GG");
		unit.Add("HH");
		unit.Add("II");
		unit.Add("JJ");
		unit.Add("KK");
		unit.Add("LL");
		unit.Add("MM");
		unit.Add("NN");
		unit.Add("OO");
		unit.Add("PP");
		unit.Add("QQ");
		unit.Add("RR");
		unit.Add("SS");
		unit.Add("TT");
		unit.Add("UU");
		unit.Add("VV");
		unit.Add("WW");
		unit.Add("XX");
		unit.Add("YY");
		unit.Add("ZZ");
	}
	public double largeValue;
	/// <summary>
	/// getValue drops the suffixed form above this magnitude and prints plain E2 notation instead.
	/// </summary>
	public const double scientific = 1e171;//科学计数法
	public int intValue{ get {
			// Values above int.MaxValue are clamped. Smaller values go through Convert.ToInt32,
			// which rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
			if (largeValue > 2147483647) {
				return int.MaxValue;
			}
			return System.Convert.ToInt32 (largeValue); } }
	public BasicValue()
	{
	}
	public BasicValue(int i) : this()
	{
		largeValue = i;
	}
	public BasicValue(BasicValue v) : this()
	{
		largeValue = v.largeValue;
	}

		public BasicValue(double d) : this()
		{
			largeValue = d;
		}
		/// <summary>
		/// Lets a double be used wherever a BasicValue is expected, for example in an assignment or
		/// as an operand of the BasicValue operators.
		/// </summary>
		public static implicit operator BasicValue(double d)
		{
			return new BasicValue(d);
		}
		/// <summary>
		/// Null or empty text leaves the value at 0. A trailing unit suffix is stripped and scales
		/// the number: "1.5K" fails the two-letter test ("5K"), matches "K" at index 1, and gives
		/// 1.5 * 1000 = 1500, while "2aa" gives 2 * 1000^5. Text with no suffix, or a single
		/// character, is parsed whole.
		/// </summary>
		public BasicValue(string str):this(){
			if (String.IsNullOrEmpty (str)) {
				return;
			}
			bool enoughTxt = true;
			int length = str.Length;

			string sValue = str;
			int unitIndex=0;
			if (length > 2) {
			string unitstring = str.Substring (length-2);
				if (unit.Contains(unitstring)) {
					enoughTxt = false;
					sValue = str.Substring (0, length - 2);
					unitIndex = unit.IndexOf (unitstring);
				} else {
					unitstring = str.Substring (length-1);
					if (unit.Contains(unitstring)) {
						enoughTxt = false;
						sValue = str.Substring (0, length - 1);
						unitIndex = unit.IndexOf (unitstring);
					}
				}
			} else if (length > 1) {
				string unitstring = str.Substring (length-1);
				if (unit.Contains(unitstring)) {
					enoughTxt = false;
					sValue = str.Substring (0, length - 1);
					unitIndex = unit.IndexOf (unitstring);
				}
			}
			if (enoughTxt) {
				largeValue = Convert.ToDouble (str);
			} else {
				largeValue = double.Parse (sValue, System.Globalization.CultureInfo.InvariantCulture) * Math.Pow (1000, unitIndex);
			}
				

		}
		public bool isEnough(BasicValue v)
		{
			return this.largeValue >= v.largeValue;
		}

		public bool isEqual(BasicValue v)
		{
			return largeValue == v.largeValue;
		}

		public bool isBigger(BasicValue v)
		{
			return this.largeValue > v.largeValue;
		}
	public static bool operator >= (BasicValue lhs, BasicValue rhs)
	{
		return lhs.isEnough (rhs);
	}
	public static bool operator <= (BasicValue lhs, BasicValue rhs)
	{
		return rhs.isEnough (lhs);
	}

	public static bool operator == (BasicValue lhs, BasicValue rhs)
	{
		// Two nulls compare equal through ReferenceEquals, and a single null compares unequal
		// instead of throwing.
		if (object.ReferenceEquals (lhs, rhs)) {
			return true;
		}
		if ((object)rhs == null || (object)lhs == null) {
			return false;
		}
		return lhs.isEqual (rhs);
	}
	public static bool operator != (BasicValue lhs, BasicValue rhs)
	{
		if ((object)rhs == null || (object)lhs == null) {
			return !object.ReferenceEquals (lhs, rhs);
		}
		return lhs.isEqual (rhs) == false;
	}
	public static bool operator > (BasicValue lhs, BasicValue rhs)
	{
		return lhs.isBigger (rhs);
	}
	public static bool operator > (BasicValue lhs, int rhs)
	{
		return lhs.isBigger(new BasicValue(rhs));
	}
	public static bool operator < (BasicValue lhs, BasicValue rhs)
	{
		return rhs.isBigger (lhs);
	}
	public static bool operator < (BasicValue lhs, int rhs)
	{
		return new BasicValue(rhs).isBigger (lhs);
	}
	/// <summary>
	/// Negation works by multiplying by -1, so it gets a negative result and is not affected by the
	/// zero clamp of binary subtraction.
	/// </summary>
	public static BasicValue operator - (BasicValue lhs){
		return lhs * (-1);
	}

	public static BasicValue operator + (BasicValue lhs, BasicValue rhs)
	{
		return new BasicValue (lhs.largeValue + rhs.largeValue);
	}

	public static BasicValue operator - (BasicValue lhs, BasicValue rhs)
	{
		// Subtraction clamps at zero, so 5 - 8 yields a new value of 0 rather than -3.
		if (lhs <= rhs) {
			return new BasicValue ();
		}
		return new BasicValue (lhs.largeValue - rhs.largeValue);
	}

	public static BasicValue operator * (BasicValue lhs, double rhs)
	{
		return new BasicValue (lhs.largeValue * rhs);
	}
	public static BasicValue operator * (double lhs, BasicValue rhs)
	{
		return rhs * lhs ;
	}
	public static BasicValue operator * (BasicValue lhs, BasicValue rhs)
	{
		return new BasicValue (lhs.largeValue * rhs.largeValue);
	}

	/// <summary>
	/// Dividing two amounts yields a plain ratio, for example 3000 / 1500 gives 2.0.
	/// </summary>
	public static double operator / (BasicValue lhs, BasicValue rhs)
	{
		return lhs.largeValue / rhs.largeValue;
	}

	//除数小于-1 或者大于1的时候
	public static BasicValue operator / (BasicValue lhs, double rhs)
	{
		return  lhs * (1.0/rhs);
	}
	public static BasicValue  Pow(BasicValue x,int y){
		return new BasicValue (Math.Pow (x.largeValue, y));
	}
    public String getValue()
    {
 
		string str = string.Empty;
		// The sign is taken first and then the magnitude is formatted. NaN is shown as
		// double.MaxValue in E2 form, and magnitudes under 1000 are shown as a rounded integer.
		if (largeValue < 0) {
			str = "-";
		}
		if (Double.IsNaN (largeValue)) {
			return str + Double.MaxValue.ToString ("E2");
		}
		double d = Math.Abs (largeValue);
		if (d < 1000) {
			return str + System.Convert.ToInt32 (d);
		}
		if (d >= scientific) {
			return str + d.ToString ("E2");
		}
		string v = d.ToString ("E4", System.Globalization.CultureInfo.InvariantCulture);
		string[] vArr = v.Split ('E');

		string value= vArr [0];
		if (vArr.Length < 2) {
			UnityEngine.Debug.LogError (v + "----d:" + d);
			return v;
		}
		string vIndex = vArr [1];
		// Worked example for 1234567: "E4" gives "1.2346E+006", and exponent 6 picks unit[2], "M".
		// keyi1 is 1, so the digits "12346" get the point after the first digit and are cut to
		// three more characters, giving "1.23M". The same steps turn 12345 into "12.34K".
		int indexI = int.Parse (vIndex);
		int i23 = indexI / 3;
		string strUnit = unit [i23] ; 

		int keyi1 = 1+indexI % 3;
		string strUnit2 = value;
		strUnit2 = strUnit2.Replace (".", string.Empty);
		strUnit2 = strUnit2.Insert (keyi1,".");
		strUnit2 = strUnit2.Substring (0, keyi1 + 3);
		return str+strUnit2+strUnit;
    }
	public double GetDouble(){
		return largeValue;
	}
    public override string ToString()
    {
        return getValue();
    }


}
