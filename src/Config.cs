/*
 * Holds the global state the licence code shares, as three static groups that callers fill or
 * replace whole.
 */
using System;

namespace _Lock
{
  // Filled by the calling program.
  public static class Config
  {
    public static UserValues user = new UserValues();
    public static CommonValues common = new CommonValues();
    public static ConfigValues configData = new ConfigValues();
  }

  public class UserValues
  {
    public int ID;
    public string Appname, Appversion, EMail, LicData, LicCode, Comments;
    public DateTime StartDate, EndDate, LastDate;
  }

  public class CommonValues
  {
    public string AppName, AppVersion, AppFolderName;
    /// <summary>
    /// drive starts empty, not null.
    /// </summary>
    public string drive = String.Empty;
    public int Status;
    /// <summary>
    /// The tests show it true after an eleven-field record and false when a twelfth field is 0.
    /// </summary>
    public bool AppMacFlag;
  }

  public class ConfigValues
  {
    public string ServerUrl;
    public string[] Tables;
    public int TrialDays;
    public string LicData;
    public string CultureName;
  }
}
