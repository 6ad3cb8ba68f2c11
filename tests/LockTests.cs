/*
 * Runs the licence calls against a local server that starts once per test run, and checks both
 * their return values and the request lines the server records in Received. Each test instance
 * resets Config, so every test starts from the same user, app and server values. The cache-file
 * tests write an encrypted record named and keyed by the machine code, then check how the calls
 * read or delete it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Services;
using Xunit;

namespace _Lock.Tests
{
  // One class: the static Config is not shared by parallel tests.
  public class LockTests
  {
    /// <summary>
    /// Nothing listens on port 18772, which the no-server test relies on.
    /// </summary>
    const string Url = "http://127.0.0.1:18771/";
    /// <summary>
    /// Received is shared by all tests and never cleared, so assertions only check that it contains
    /// a line.
    /// </summary>
    static readonly List<string> Received = new List<string>();
    /// <summary>
    /// The machine code is both the cache file's name and its encryption password.
    /// </summary>
    static readonly string Mac = LockMacCode.MacCode;
    /// <summary>
    /// Ten pipe-separated fields; the tests add an eleventh and a twelfth to change how the record
    /// is parsed.
    /// </summary>
    const string Record = "5|App|2.0|0|a@b.c|2026-01-01|2026-02-01|2026-01-15|LD|LC";

    static LockTests()
    {
      var listener = LicenceServer.Program.Listen(Url);
      // A background thread, so the serving loop does not keep the test process alive.
      new Thread(() => LicenceServer.Program.Serve(listener, Received.Add)) { IsBackground = true }.Start();
    }

    public LockTests()
    {
      Config.user = new UserValues { ID = 7, EMail = "user@example.org" };
      Config.common = new CommonValues { AppName = "TestApp", AppVersion = "1.0", AppFolderName = "_LockTests" };
      Config.configData = new ConfigValues { ServerUrl = Url, Tables = new[] { "SETTINGS" }, TrialDays = 30, LicData = "DATA" };
    }

    static string CacheFile()
    {
      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "_LockTests", Mac + ".gcr");
    }

    static void WriteCacheFile()
    {
      // Called first because it creates the cache folder that File.Create needs.
      _LockTools.DataBasePath();
      AES.EncryptStringToFile(Record + "|note", CacheFile(), Mac);
    }

    [Fact]
    public async Task AttachMachineSendsItsFields()
    {
      await new _LockAttach().AttachMachine();
      Assert.Contains("I 7|" + Mac + "|" + Environment.MachineName + "|TestApp|1.0", Received);
    }

    [Fact]
    public async Task DetachMachineSendsTheMachineCode()
    {
      await new _LockAttach().DetachMachine();
      Assert.Contains("J " + Mac, Received);
    }

    [Fact]
    public void StatusAtStartupIsRefusedAndDropsTheCacheFile()
    {
      WriteCacheFile();
      Assert.Equal(0, _LockTools.StatusAtStartup());
      Assert.False(File.Exists(CacheFile()));
      Assert.Contains("Y 1|SETTINGS|APPDAYSREGFILE", Received);
      Assert.Contains("B " + Mac, Received);
    }

    [Fact]
    public void StatusAtStartupWithoutServerIsMinusOne()
    {
      Config.configData.ServerUrl = "http://127.0.0.1:18772/";
      Assert.Equal(-1, _LockTools.StatusAtStartup());
    }

    [Fact]
    public void SetStatusIsRefused()
    {
      Assert.Equal(0, _LockTools.SetStatus(0, "code"));
      Assert.Contains("H " + Mac + "|0|user@example.org|30|DATA|code", Received);
    }

    [Fact]
    public void StatusFromRegFileReadsTheCacheFile()
    {
      string content;
      _LockTools.DeleteLocalRegFile();
      // With no cache file the result is 2.
      Assert.Equal(2, _LockTools.StatusFromRegFile(out content));
      WriteCacheFile();
      Config.common.Status = 3;
      Assert.Equal(0, _LockTools.StatusFromRegFile(out content));
      Assert.Equal(Record + "|note", content);
      // EndDate comes from the record's seventh field.
      Assert.Equal(new DateTime(2026, 2, 1), Config.user.EndDate);
    }

    [Fact]
    public void DeleteLocalRegFileRemovesTheCacheFile()
    {
      WriteCacheFile();
      _LockTools.DeleteLocalRegFile();
      Assert.False(File.Exists(CacheFile()));
    }

    [Fact]
    public void SplitListToUserValuesNeedsElevenFields()
    {
      // Ten fields are too few, so ID keeps the 7 that the constructor set.
      _LockTools.SplitListToUserValues(Record);
      Assert.Equal(7, Config.user.ID);
      _LockTools.SplitListToUserValues(Record + "|note");
      Assert.True(Config.common.AppMacFlag);
      _LockTools.SplitListToUserValues(Record + "|note|0");
      Assert.False(Config.common.AppMacFlag);
      Assert.Equal("note", Config.user.Comments);
    }

    [Fact]
    public void DataBasePathOnAFixedDriveIsUnderApplicationData()
    {
      Assert.False(_LockTools.DriveRemovable());
      _LockTools.DataBasePath();
      Assert.True(Directory.Exists(Path.GetDirectoryName(CacheFile())));
    }

    [Fact]
    public void ResStringFollowsTheCulture()
    {
      Config.configData.CultureName = "es";
      Assert.Equal("Esta máquina no está registrada.", _LockTools._ResString("NotRegistered"));
      Config.configData.CultureName = "en";
      Assert.Equal("This machine is not registered.", _LockTools._ResString("NotRegistered"));
    }
  }
}
