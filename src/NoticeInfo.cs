/*
 * Holds one announcement: id, title, description, image URL, a pop flag and whether the player has
 * opened it. It is built either from server fields or from a record written by ToSaveStr, and it
 * can download its image into a Sprite on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeInfo
{
    private bool isFinishDown;

    public NoticeInfo(string id, string t, string d, string imageUrl, bool isP)
    {
        this.id = id;
        this.title = t;
        this.desc = d;
        this.image = imageUrl;
        this.isPop = isP;
    }

    /// <summary>
    /// Needs at least five '@'-separated fields: id, escaped title, escaped desc, image and pop
    /// flag. A sixth, the looked flag, is optional and defaults to false. Fewer fields throw
    /// IndexOutOfRangeException, and a flag other than true or false throws FormatException.
    /// </summary>
    public NoticeInfo(string json)
    {
        string[] strs = json.Split('@');
        this.id = strs[0];
        this.title = System.Uri.UnescapeDataString(strs[1]);
        this.desc = System.Uri.UnescapeDataString(strs[2]);
        this.image = strs[3];
        this.isPop = bool.Parse(strs[4]);
        if (strs.Length > 5)
        {
            this.isLooked = bool.Parse(strs[5]);
        }
    }

    public string id { get; private set; }
    public string title { get; private set; }
    public string desc { get; private set; }
    public string image { get; private set; }

    public bool isPop { get; private set; }

    /// <summary>
    /// An image value of "0" means the notice has no picture.
    /// </summary>
    public bool hasImage { get { return image != "0"; } }

    public bool isLooked { get; private set; }

    public Sprite sprite { get; private set; }

    /// <summary>
    /// Leaves isLooked untouched, so a server update does not mark an opened notice as new again.
    /// </summary>
    public void Refresh(string t, string d, string imageUrl, bool isP)
    {
        this.title = t;
        this.desc = d;
        this.image = imageUrl;
        this.isPop = isP;
    }

    public string ToSaveStr()
    {
        // Title and text are escaped, so a '@' or '|' in them stays inside its field.
        string str = id + "@" + System.Uri.EscapeDataString(title) + "@" + System.Uri.EscapeDataString(desc) + "@" + image + "@" + isPop + "@" + isLooked;
        return str;
    }

    /// <summary>
    /// Runs the request at most once per instance; after one completes, later calls skip it even if
    /// no texture came back. The sprite pivot is the bottom-left corner.
    /// </summary>
    public IEnumerator DownLoad()
    {
        if (!isFinishDown)
        {
            WWW www = new WWW(image);

            yield return www;

            if (www.isDone)
            {
                Texture2D texture = www.texture;

                if (texture != null)
                {
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                }
                isFinishDown = true;
            }
        }
    }

    public void OnLook()
    {
        isLooked = true;
    }
}
