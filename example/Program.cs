/*
 * Fills the shared static Config from the command line, then calls each licence routine once and
 * prints what it returns. Config must be filled before any call, because every later call reads
 * it; a negative startup status ends the run early.
 */
using System;
using _Lock;

namespace Example
{
  // A calling program: fills Config from its command line, then runs each job.
  public static class Program
  {
    public static void Main(string[] args)
    {
      // args[0] and args[1] are both required; with fewer arguments this throws
      // IndexOutOfRangeException.
      Config.configData.ServerUrl = args[0];
      Config.user.EMail = args[1];
      Config.user.ID = 1;
      Config.common.AppName = "ExampleApp";
      Config.common.AppVersion = "1.0";
      Config.common.AppFolderName = "ExampleApp";
      Config.configData.Tables = new string[] { "SETTINGS" };

      int status = _LockTools.StatusAtStartup();
      Console.WriteLine("StatusAtStartup: " + status);
      // Only a negative status stops the run; zero prints a notice and the run goes on.
      if (status < 0)
      {
        Console.WriteLine(_LockTools._ResString("NoServer"));
        return;
      }
      if (status == 0)
        Console.WriteLine(_LockTools._ResString("NotRegistered"));
      string content;
      Console.WriteLine("StatusFromRegFile: " + _LockTools.StatusFromRegFile(out content));
      Console.WriteLine("DataBasePath: " + _LockTools.DataBasePath());
      Console.WriteLine("SetStatus: " + _LockTools.SetStatus(0, String.Empty));
      // Wait blocks until the task finishes, and a failed task surfaces here as
      // AggregateException.
      new _LockAttach().AttachMachine().Wait();
      Console.WriteLine("AttachMachine: done");
      new _LockAttach().DetachMachine().Wait();
      Console.WriteLine("DetachMachine: done");
    }
  }
}
