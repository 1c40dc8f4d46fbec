/*
 * Reads one floor resource row: name, description, the dialog start used for chat lists, the door
 * side (isleft equal to 1), and asset paths built from the res column as "Floor/<res>" and
 * "FloorFrame/<res>_frame".
 */
using UnityEngine;

public class ModelFloorRes:ModelBase<StaticFloorRes>
{
	public ModelFloorRes()
	{
		
	}
	
	
	public string ResPath
	{
		get {
			return "Floor/" + Res;
		}
	}

	public string ResPathFrame
	{
		get {
			return "FloorFrame/" + Res + "_frame";
		}
	}
	public string Res
	{
		get {
			return GetStr("res");
		}
	}
	public string Name
	{
		get {
			return GetStr("name");
		}
	}
	public string Desc
	{
		get {
			return GetStr("info");
		}
	}
	
	public int dialogId
	{
		get {
			return GetInt("dialogId");
		}
	}

	public bool isLeftDoor
	{
		get {
			return GetInt("isleft") == 1;
		}
	}
}
