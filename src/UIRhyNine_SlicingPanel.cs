/*
 * Manages nine grid cells where swipe markers are placed. gcTrans holds the cells that are
 * currently free. GetRandomTransform and GetTrans take cells out of it, and AddToGc puts them
 * back. Neighbour lookups treat the serialized list as a 3x3 grid numbered row by row, with index
 * 4 as the centre. GetRotate and GetRotByJoin turn a cell, or a pair of cells, into a rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRhyNine_SlicingPanel : MonoBehaviour {

    public static UIRhyNine_SlicingPanel instance;
    private Transform lastTrans;
    [SerializeField]
    private List<Transform> trans = new List<Transform>();
    private List<Transform> gcTrans = new List<Transform>();

    /// <summary>
    /// Every serialized cell starts out free.
    /// </summary>
    private void Awake() {
        instance = this;
        for (int i = 0; i < trans.Count; i++) {
            gcTrans.Add(trans[i]);
        }
    }

    void Start () {

        
	}
	
    /// <summary>
    /// Picks a random free cell but never the cell returned by the previous call, then marks it
    /// taken. For example, if cells 2 and 5 are free and 5 was last, 2 is returned.
    /// </summary>
    public Transform GetRandomTransform() {
        List<Transform> newTrans = new List<Transform>();
        KMTools.AddRange(newTrans, gcTrans);
        if (lastTrans != null && newTrans.Contains(lastTrans)) {
            newTrans.Remove(lastTrans);
        }
        int r = UnityEngine.Random.Range(0, newTrans.Count);
        Transform t = newTrans[r];
        lastTrans = t;
        gcTrans.Remove(t);
        return t;
    }

    /// <summary>
    /// Picks a random free cell and a free neighbour of it. If no neighbour comes back as null, it
    /// tries again with a new first cell.
    /// </summary>
    public void OutAround(out Transform t1, out Transform t2) {
        t1 = gcTrans[Random.Range(0, gcTrans.Count)];
        t2 = GetAroundTransform(t1);
        if (t2 == null) {
            OutAround(out t1, out t2);
        }   
    }

    public void GetTrans(Transform t) {
        if (gcTrans.Contains(t)) {
            gcTrans.Remove(t);
        }
    }

    /// <summary>
    /// The candidates are the free neighbours of t, including diagonals, plus the centre unless t
    /// is the centre. Cells that are already taken are filtered out by AddAround.
    /// </summary>
    public Transform GetAroundTransform(Transform t) {
        int i = trans.IndexOf(t);
        List<Transform> newTrans = new List<Transform>();
        if (t != trans[4]) {
            AddAround(newTrans, 4);
        }
        switch (i) {
            case 0:
                AddAround(newTrans, 1, 3);
                break;
            case 1:
                AddAround(newTrans, 0, 2, 3, 5);
                break;
            case 2:
                AddAround(newTrans, 1, 5);
                break;
            case 3:
                AddAround(newTrans, 0, 1, 6, 7);
                break;
            case 4:
                AddAround(newTrans, 0, 1, 2, 3, 5, 6, 7, 8);
                break;
            case 5:
                AddAround(newTrans, 1, 2, 7, 8);
                break;
            case 6:
                AddAround(newTrans, 3, 7);
                break;
            case 7:
                AddAround(newTrans, 3, 5, 6, 8);
                break;
            case 8:
                AddAround(newTrans, 5, 7);
                break;
        }
        return newTrans[Random.Range(0, newTrans.Count)];
    }

    private void AddAround(List<Transform> list, params int[] indexes) {
        for (int i = 0; i < indexes.Length; i++) {
            int index = indexes[i];
            if (gcTrans.Contains(trans[index])) {
                list.Add(trans[index]);
            }
        }
    }
    


    /// <summary>
    /// Gives a random angle in a range that depends on the cell. A cell that is not in the list
    /// gets 0. Cell 5's range, 270 to 450, crosses 360 and so continues past 0 up to 90.
    /// </summary>
    public float GetRotate(Transform t) {
        int i = trans.IndexOf(t);
        float rotate = 0f;
        switch (i) {
            case 0:
                rotate = UnityEngine.Random.Range(180f, 270f);
                break;
            case 1:
                rotate = UnityEngine.Random.Range(180f, 360f);
                break;
            case 2:
                rotate = UnityEngine.Random.Range(270f, 360f);
                break;
            case 3:
                rotate = UnityEngine.Random.Range(90f, 270f);
                break;
            case 4:
                rotate = UnityEngine.Random.Range(0f, 360f);
                break;
            case 5:
                rotate = UnityEngine.Random.Range(270f, 450f);
                break;
            case 6:
                rotate = UnityEngine.Random.Range(90f, 180f);
                break;
            case 7:
                rotate = UnityEngine.Random.Range(0f, 180f);
                break;
            case 8:
                rotate = UnityEngine.Random.Range(0f, 90f);
                break;
            default:
                break;
        }
        return rotate;
    }

    /// <summary>
    /// Maps the index difference between two cells to a z rotation. For example, start 4 and end 7
    /// give offset -3 and a rotation of 90. Diagonal offsets use the angle between the
    /// start-minus-end vector and up. Differences that are not listed leave z at 0.
    /// </summary>
    public Vector3 GetRotByJoin(Transform start, Transform end) {
        Vector3 v = new Vector3(0, 0, 0);
        int startIndex = trans.IndexOf(start);
        int endIndex = trans.IndexOf(end);
        int offset = startIndex - endIndex;
        // 计算 start -> end
        Vector3 offsetV = start.position - end.position;
        // 计算offsetV和yDir的夹角
        float cosby = Vector3.Angle(offsetV, new Vector2(0, 1));
        switch (offset) {
            // 从下到上
            case 1:
                v.z = 180;
                break;
            // 从左到右
            case 3:
                v.z = -90;
                break;
            case -3:
                v.z = 90;
                break;
            // 斜向右上
            case -4:
            case -2:
                v.z = cosby;
                break;
            // 斜向左上
            case 2:
            case 4:
                v.z = -cosby;
                break;
        }
        return v;
    }

    /// <summary>
    /// Marks a cell free again. Cells that are already free are not added twice.
    /// </summary>
    public void AddToGc(Transform t) {
        if (!gcTrans.Contains(t)) {
            gcTrans.Add(t);
        }
    }


    #region 空函数 - - -

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    #endregion

}
