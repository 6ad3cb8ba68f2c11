/*
 * Works out a status value at startup and keeps an encrypted local copy of the user record for
 * this machine. When online, StatusAtStartup may first delete that file on a day interval read
 * from the server. It then reads the status from the file if the file exists, or else asks the
 * server, which caches the record when the status is positive. Both paths parse the same
 * pipe-delimited record through SplitListToUserValues, which fills Config.user and Config.common.
 */
using _Utils.SysUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using Services;
using _Lock.Languages;

namespace _Lock
{
  public static class _LockTools
  {
    public static int StatusAtStartup()
    {
      // The result stays -1 when offline or when any step throws, because the catch swallows every
      // exception.
      int result = -1;
      if (Internet.IsConnectedToInternet())
      {
        try
        {
          int daysErase = DaysDeleteRegFile();
          // An interval of 0, which is also returned for a reply that is not OK, deletes the file
          // on every start. For example, an interval of 7 deletes it on day 14 but not on day 15.
          if (daysErase == 0)
            DeleteLocalRegFile();
          else if (DateTime.Now.DayOfYear % daysErase == 0)
            DeleteLocalRegFile();

          // Deleting first means a removed file forces a fresh server lookup below.
          if (File.Exists(StatusFileName())) 
          {
            string content=String.Empty;
            Config.common.Status = StatusFromRegFile(out content);
          }
          else
            Config.common.Status = StatusFromServer();

          result = Config.common.Status;
        }
        catch { }
      }
      return result;
    }

    public static bool DriveRemovable()
    {
      // An empty drive setting counts as not removable, so DriveInfo is never built from an empty
      // name.
      if (Config.common.drive == string.Empty)
        return false;
      
      DriveInfo driveInfo = new DriveInfo(Config.common.drive);
      return driveInfo.DriveType == DriveType.Removable;
    }

    public static string DataBasePath()
    {
      string dbpath = String.Empty;
      string appFolder = Config.common.AppFolderName;

      // The trailing backslash lets callers append file names directly, as StatusFileName does.
      if (DriveRemovable())
        dbpath = Path.Combine(Application.StartupPath, appFolder) + "\\";
      else
        dbpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appFolder) + "\\";
      // CreateDirectory does nothing when the folder already exists, so every call leaves the path
      // usable.
      Directory.CreateDirectory(dbpath);
      return dbpath;
    }

    private static string StatusFileName()
    {
      return DataBasePath() + LockMacCode.MacCode + ".gcr"; 
    }

    private static int DaysDeleteRegFile()
    {
      string query = "1|" + Config.configData.Tables[0] + "|APPDAYSREGFILE";
      string result = DataExchange.POSTData("Y", query);
      if (result.Length > 0)
      {
        if (result.Substring(0, 2) == "OK")
        {
          // A value that cannot be parsed falls back to 0, which means delete on every start.
          return SysUtils.StrToIntDef(result.Substring(2), 0);
        }
      }
      return 0;
    }
    public static int StatusFromRegFile(out string content)
    {
      string filename = StatusFileName();
      content = "";
      if (File.Exists (filename))
      {
        // The machine code is passed as the key, the same one WriteUserData encrypts with.
        string s = AES.DecryptFileToString(filename, LockMacCode.MacCode);
        // Parsing sets Config.common.Status as a side effect, and that is the value returned. A
        // record of 10 fields or fewer leaves the previous status unchanged.
        SplitListToUserValues(s);
        content = s;
        return Config.common.Status;
      }
      else
        return 2;
    }

    private static string ListToString(List<string> lists, char delimiter = '|')
    {
      var result = new StringBuilder();
      foreach (string s in lists)
      {
        // Every item, including the last, is followed by the delimiter, so [a,b] gives "a|b|".
        // Splitting that again yields an extra empty entry.
        result.Append(s).Append(delimiter);
      }
      return result.ToString();
    }

    private static void WriteUserData(string content)
    {
      string filename = StatusFileName();
      AES.EncryptStringToFile(content, filename, LockMacCode.MacCode);
    }

    public static void DeleteLocalRegFile()
    {
      string filename = StatusFileName();
      if (File.Exists(filename))
        File.Delete(filename);        
    }

    public static List<string> SplitListToUserValues(string result)
    {
      var output = result.Split(new char[] { '|' }).ToList();
      // At least 11 fields are required. Shorter input changes no Config value but is still
      // returned. Bad numbers or dates throw.
      if (output.Count() > 10)
      {
        Config.user.ID = Convert.ToInt32(output[0]);
        Config.user.Appname = output[1];
        Config.user.Appversion = output[2];
        Config.common.Status = Convert.ToInt32(output[3]);
        Config.user.EMail = output[4];
        Config.user.StartDate = DateTime.Parse(output[5]);
        Config.user.EndDate = DateTime.Parse(output[6]);
        Config.user.LastDate = DateTime.Parse(output[7]);
        Config.user.LicData = output[8];
        Config.user.LicCode = output[9];
        Config.user.Comments = output[10];
        // An empty twelfth field, as produced by ListToString's trailing delimiter, also sets the
        // flag to true, matching the default.
        if (output.Count() > 11)
          Config.common.AppMacFlag = output[11] != "0";
        else
          Config.common.AppMacFlag = true;
      }
      return output;      
    }

    private static int StatusFromServer()
    {
      int result = -1;
      if (Internet.IsConnectedToInternet())
      {
        try
        {
          string query = LockMacCode.MacCode;
          string status = DataExchange.POSTData("B", query);
          if (status.Length > 0)
          {
            // These three replies return 0 without touching the local file.
            if ((status.Substring(0, 2) == "RN") || (status.Substring(0, 2) == "NC") || (status.Substring(0, 2) == "UE"))
              return 0;
            else if (status.Substring(0, 2) == "OK")
            {
              status = status.Remove(0, 2);
              List<string> output = SplitListToUserValues(status);
              // Only a positive status is cached, so a zero or negative status is asked of the
              // server again next time.
              if (Config.common.Status > 0)
                WriteUserData(ListToString(output, '|'));
              result = Config.common.Status;
            }
          }
        }
        catch { }
      }
      return result;
    }

    public static int SetStatus(int status, string liccode)
    {
      string query = LockMacCode.MacCode + "|" + Convert.ToString(status) + "|" + Convert.ToString(Config.user.EMail) + "|" + Convert.ToString(Config.configData.TrialDays) + "|" + Config.configData.LicData+ "|" + liccode;
      string statusresult = DataExchange.POSTData("H", query);

      if ((statusresult.Substring(0, 2) == "RN") || (statusresult.Substring(0, 2) == "NC") || (statusresult.Substring(0, 2) == "UE"))
        return 0;
      else if (statusresult.Length > 1 && statusresult.Substring(0, 2) == "OK")
      {
        // The status changes only after an OK reply. The local file is not rewritten here and
        // keeps its older record.
        Config.common.Status = status;
        return Config.common.Status;
      }
      return -1;
    }

    public static string _ResString(string value)
    {
      ResourceManager rm = _LockResStrings.ResourceManager;
      // The culture is taken once from the calling thread's UI culture and is then reused for
      // every later lookup.
      if (Config.configData.CultureName == null)
        Config.configData.CultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
      string culture = Config.configData.CultureName;
      return rm.GetString(value, System.Globalization.CultureInfo.GetCultureInfo(culture));
    }
  }
}
