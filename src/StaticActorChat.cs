/*
 * Groups the "info" strings of the loaded JSON rows into lists by their "function" value, keeping
 * row order. GetDialogs returns those lines with the player's PVP name filled in and the bracket
 * markers turned into color rich-text tags.
 */
using System;
using System.Collections.Generic;
using ZenveRix;

public class StaticActorChat : StaticJson<StaticActorChat>
{
    protected Dictionary<int, List<string>> dictForDialog=new Dictionary<int, List<string>>();

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            int id = allID[i];
            AddToDict(GetInt(id, "function"), GetStr(id, "info"));
        }
    }

    void AddToDict(int function, string dialog)
    {
        // Rows that share a function append to one list; for example, two rows with function 3
        // give a list of two lines.
        if (dictForDialog.ContainsKey(function))
        {
            dictForDialog[function].Add(dialog);
            return;
        }

        dictForDialog.Add(function, new List<string>() { dialog });
    }

    public List<string> GetDialogs(int function)
    {
        // An unknown function returns null, not an empty list. Otherwise a new list is built on
        // each call, so the stored text is left unchanged and the current PVP name is used.
        if (dictForDialog.ContainsKey(function))
        {
            List<string> lst = new List<string>();
            for (int i = 0; i < dictForDialog[function].Count; i++)
            {
                string dialog = dictForDialog[function][i];

                if (dialog.Contains("/s"))
                {
                    // For example, "Hi /s, 【go】" becomes "Hi " followed by the PVP name, with the
                    // bracketed word wrapped in the color tag.
                    dialog = dialog.Replace("/s", PVPData.instance.GetData(ED_PvpData.PVPName));
                }

                if (dialog.Contains("【"))
                {
                    dialog = dialog.Replace("【", "<color=#FF0000FF>");
                }
                if (dialog.Contains("】"))
                {
                    dialog = dialog.Replace("】", "</color>");
                }
                lst.Add(dialog);
            }
            return lst;
        }
        return null;
    }
}
