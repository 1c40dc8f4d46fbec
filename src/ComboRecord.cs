/*
 * Holds the sequence of hit levels recorded for one music id and converts it to and from the save
 * text "id:level,level,...", where each level is written as the ComboType's integer value.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ComboRecord
{
    public int MusicId;
    public List<ComboType> cobs = new List<ComboType>();

    public ComboRecord(int musicId) {
        MusicId = musicId;
    }

    /// <summary>
    /// int.Parse throws if the id is not a number. Entries are read up to the first one that fails
    /// to parse, which is logged and ends the loop, so "7:" gives an empty list.
    /// </summary>
    public ComboRecord(string json) {
        string[] cboReocrds = json.Split(':');
        
        MusicId = int.Parse(cboReocrds[0]);

        string[] recs = cboReocrds[1].Split(',');

        for (int i = 0 ; i < recs.Length ; i++) {
            int iResult = 0;
            if (int.TryParse(recs[i], out iResult)) {
                cobs.Add((ComboType)iResult);
            } else {
                Debug.Log("Error  " + json);
                break;
            }
        }
    }

    public string ToSaveStr() {
        string r = MusicId + ":";

        // Commas go only between entries, so an empty list saves as the id followed by a colon.
        for (int i = 0 ; i < cobs.Count ; i ++) {
            r += (int)cobs[i];
            if (i != cobs.Count - 1) {
                r += ",";
            }
        }

        return r;
    }

    public void AddCombo(ComboType tp) {
        cobs.Add(tp);
    }

    public void Clear() {
        cobs.Clear();
    }

    public bool HasComboCount() {
        return cobs.Count > 0;
    }
}
