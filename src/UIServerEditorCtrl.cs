/*
 * Builds and uploads a Mail object to the LeanCloud backend with a title, text, reward string and
 * enable/disable window, then switches its isGlobal flag. Start fills the date fields, and the
 * setters feed the values the upload reads. BtnUploadMail saves a new object and remembers it in
 * curObj, and the enable and disable buttons re-save that object. Save callbacks only write the
 * log string, which Update copies into txtLog each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LeanCloud;
using ZenveRix;

public class UIServerEditorCtrl : MonoBehaviour
{
  [SerializeField]
  Text txtMailDiamond;
  [SerializeField]
  Text txtMailRebornCoin;

  //邮件上下线时间
  [SerializeField]
  InputField inputTimeEnableYear;
  [SerializeField]
  InputField inputTimeEnableMonth;
  [SerializeField]
  InputField inputTimeEnableDay;
  [SerializeField]
  InputField inputTimeEnableHour;
  [SerializeField]
  InputField inputTimeDisableDay;
  [SerializeField]
  InputField inputTimeDisableHour;

  DateTime enableTime;
  DateTime disableTime;

  string mLog;

  private string log
  {
    get { return mLog; }
    set { mLog = value; ; }
  }

  [SerializeField]
  Text txtLog;

  /// <summary>
  /// Set only after an upload succeeds; BtnEnableMail and BtnDisableMail act on this last uploaded
  /// mail.
  /// </summary>
  LeanCloud.AVObject curObj;

  [SerializeField, DisableEdit]
  int mailDiamond = 100;
  [SerializeField, DisableEdit]
  int mailRebornCoin = 50;
  [SerializeField, DisableEdit]
  string mailTitle = "新春大礼包";
  [SerializeField, DisableEdit]
  string mailContent = "送礼啦，小尬祝大家新春快乐";
  



  void Start()
  {
    // The default window starts at midnight tomorrow and ends 30 days after that, matching the 30
    // shown in the disable-day field.
    enableTime = DateTime.Now.Date.AddDays(1);
    disableTime = DateTime.Now.Date.AddDays(31);

    if (inputTimeEnableYear)
      inputTimeEnableYear.text = enableTime.Year.ToString();
    if (inputTimeEnableMonth)
      inputTimeEnableMonth.text = enableTime.Month.ToString();
    if (inputTimeEnableDay)
      inputTimeEnableDay.text = enableTime.Day.ToString();
    if (inputTimeEnableHour)
      inputTimeEnableHour.text = enableTime.Hour.ToString();
    if (inputTimeDisableDay)
      inputTimeDisableDay.text = 30.ToString();
  }

  public void SetMailDiamond(float f)
  {
    int i = (int)f;
    if (txtMailDiamond)
      txtMailDiamond.text = string.Empty + i;
    mailDiamond = i;
  }


  public void SetMailDiamond(string s)
  {
    // Non-numeric text makes int.Parse throw, leaving mailDiamond and the label unchanged.
    int i = int.Parse(s);
    if (txtMailDiamond)
      txtMailDiamond.text = string.Empty + i;
    mailDiamond = i;
  }

  public void SetMailRebornCoin(float f)
  {
    int i = (int)f;
    if (txtMailRebornCoin)
      txtMailRebornCoin.text = string.Empty + i;
    mailRebornCoin = i;
  }
  public void SetMailRebornCoin(string f)
  {
    int i = int.Parse(f);
    if (txtMailRebornCoin)
      txtMailRebornCoin.text = string.Empty + i;
    mailRebornCoin = i;
  }

  public void SetMailTitle(string s)
  {
    mailTitle = s;
  }
  public void SetMailContent(string s)
  {
    mailContent = s;
  }




  public void BtnUploadMail()
  {
    //验证
    if (mailTitle == string.Empty)
      return;
    if (mailContent == string.Empty)
      return;

    log = "uploading....";
    AVObject avObj = new AVObject("Mail");
    avObj["title"] = mailTitle;
    avObj["text"] = mailContent;
    // New mail is saved with isGlobal false; it only turns true through BtnEnableMail.
    avObj["isGlobal"] = false;
    avObj["enableTime"] = enableTime;
    avObj["disableTime"] = disableTime;
    if (mailDiamond != 0 || mailRebornCoin != 0)
    {
      string json = string.Empty;
      // Rewards are written as id:amount pairs joined by a comma. Diamond 100 and coin 50 give
      // "100002:100,100003:50", and a zero amount is left out.
      if (mailDiamond != 0)
      {
        json += "100002:" + mailDiamond;
      }
      if (mailRebornCoin != 0)
      {
        if (mailDiamond != 0)
          json += ",";
        json += "100003:" + mailRebornCoin;
      }
      if (json != string.Empty)
        avObj["json"] = json;
    }
    avObj.SaveAsync().ContinueWith(t =>
    {

      if (t.IsCanceled || t.IsFaulted)
      {
        log = "保存失败" + t.Exception.ToString();
      }
      else
      {
        curObj = avObj;
        log = "create successed! \njson:" + curObj["json"];
      }
    });
  }

  public void BtnEnableMail()
  {
    if (curObj != null)
    {
      curObj["isGlobal"] = true;
      curObj.SaveAsync().ContinueWith(t =>
      {

        if (t.IsCanceled || t.IsFaulted)
        {
          log = "保存失败" + t.Exception.ToString();
        }
        else
        {
          log = "mail is enabled!";
        }
      });
    }
    else
    {
      log = "mail is null!";
    }
  }

  public void BtnDisableMail()
  {
    if (curObj != null)
    {
      curObj["isGlobal"] = false;
      curObj.SaveAsync().ContinueWith(t =>
      {

        if (t.IsCanceled || t.IsFaulted)
        {
          log = "保存失败" + t.Exception.ToString();
        }
        else
        {
          log = "mail is disabled!";
        }
      });
    }
    else
    {
      log = "mail is null!";
    }
  }


  void Update()
  {
    if (txtLog)
    {
      txtLog.text = log;
    }
  }

  /// <summary>
  /// The string argument is ignored. All four enable fields are read and must hold a valid date and
  /// hour, and the disable time is then recomputed from the new start.
  /// </summary>
  public void SetEnableTime(string s)
  {
    int year = int.Parse(inputTimeEnableYear.text);
    int month = int.Parse(inputTimeEnableMonth.text);
    int day = int.Parse(inputTimeEnableDay.text);
    int hour = int.Parse(inputTimeEnableHour.text);
    enableTime = new DateTime(year, month, day, hour, 0, 0);


    SetDisableTime(string.Empty);
  }

  public void SetDisableTime(string s)
  {
    // Disable time is relative to enableTime: 30 days and 12 hours after a 10:00 start ends at
    // 22:00 thirty days later. Both disable fields must hold integers.
    disableTime = enableTime.AddDays(int.Parse(inputTimeDisableDay.text)).AddHours(int.Parse(inputTimeDisableHour.text));
  }
}
