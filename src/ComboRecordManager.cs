/*
 * Records the level of each combo event during a dancer battle and stores one record per music id
 * in PVPData. Start loads the saved records, joined by '|', and subscribes to BattleFlow. Entering
 * the DancerBattle flow subscribes to ComboManager.eventOnCombo and clears the current music's
 * record. Entering any other flow after that saves and unsubscribes. GetEnemyData parses the
 * opponent's records, which use the same format.
 */
using UnityEngine;
using System.Collections.Generic;
/*
 * 记录一个音乐的Combo
 * */

public class ComboRecordManager : Singleton<ComboRecordManager> {
    ComboRecord curRecord;

    public List<ComboRecord> listCobs = new List<ComboRecord>();

	// Use this for initialization
	void Start () {
        string json = PVPData.instance.GetData(ED_PvpData.ComboRecord);
        Load(json);

        BattleFlow.eventOnFlowEnter += OnEnter;
	}

    void OnDestroy() {
        BattleFlow.eventOnFlowEnter -= OnEnter;
    }

    void Load(string json) {
        // An empty string or "0" means nothing has been saved.
        if (!string.IsNullOrEmpty(json) && json != "0") {
            string[] cboReocrds = json.Split('|');
            for (int i = 0 ; i < cboReocrds.Length ; i++) {
                ComboRecord rec = new ComboRecord(cboReocrds[i]);
                listCobs.Add(rec);
            }
        }
    }

    void Save() {
        string r = string.Empty;
        // The whole list is rebuilt into one string and written back on every save.
        for (int i = 0 ; i < listCobs.Count ; i++) {
            r += listCobs[i].ToSaveStr();
            if (i != listCobs.Count - 1) {
                r += "|";
            }
        }

        PVPData.instance.SetData(ED_PvpData.ComboRecord , r);
        PVPData.instance.SaveData();
    }

    /// <summary>
    /// Stops a second subscription when DancerBattle is entered again, and skips saving when a
    /// non-battle flow is entered without a battle in between.
    /// </summary>
    bool isBattleDance = false;
    void OnEnter(BattleFlowType tp) {
        if (tp == BattleFlowType.DancerBattle) {
            if (!isBattleDance) {
                isBattleDance = true;

                ComboManager.eventOnCombo += OnCombo;

                BeginRecord();
            }
        } else {
            if (isBattleDance) {
                isBattleDance = false;

                Record();

                ComboManager.eventOnCombo -= OnCombo;
            }
        }
    }

    void BeginRecord() {
        // Reuses the stored record for this music or creates a new one that is not yet in the
        // list, then clears it, so each battle replaces the earlier sequence for that music.
        curRecord = GetCobRecdById(RhythmManager.instance.curMusic.templateID);
        curRecord.Clear();
    }

    ComboRecord GetCobRecdById(int musicd) {
        for (int i = 0 ; i < listCobs.Count ; i++) {
            if (listCobs[i].MusicId == musicd) {
                return listCobs[i];
            }
        }
        return new ComboRecord(musicd);
    }


    /// <summary>
    /// 每次战斗结束的时候
    /// </summary>
    void Record() {
        // A new record is added only if it holds entries. A record already in the list stays there
        // and is saved even if it ended empty.
        if (!listCobs.Contains(curRecord) && curRecord.HasComboCount())
            listCobs.Add(curRecord);
        Save();
    }

    void OnCombo(int com) {
        // The combo count argument is not used. Each event appends the current level, including
        // the Miss that ResetCombo sets just before it zeroes the combo.
        curRecord.AddCombo(ComboManager.instance.curComboLevel);
    }

    public ComboRecord GetEnemyData() {
        // Stays "0" when no opponent is selected, which skips parsing and returns null. Otherwise
        // the method returns the record matching the current music, or null if none matches;
        // int.Parse throws on an id that is not a number.
        string cbos = "0";
        if (PVPTargetManaer.instance.curObj != null) {
            cbos = PVPTargetManaer.instance.curObj["combo"].ToString();
        }

        int musicId = RhythmManager.instance.curMusic.templateID;

        ComboRecord r = null;


        if (!string.IsNullOrEmpty(cbos) && cbos != "0") {
            string[] cboReocrds = cbos.Split('|');

            for (int i = 0 ; i < cboReocrds.Length ; i++) {
                string[] recs = cboReocrds[i].Split(':');
                int id = int.Parse(recs[0]);
                if (id == musicId) {
                    r = new ComboRecord(cboReocrds[i]);
                    break;
                }
            }
        }


        return r;
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
