/*
 * Registers or unregisters this machine with the server on background tasks. Registering posts the
 * user ID, the machine code and name, and the application name and version.
 */
using System;
using System.Threading.Tasks;

namespace _Lock
{
  public class _LockAttach
  {
    public Task AttachMachine()
    {
      return Task.Factory.StartNew(() =>
      {
        string attachquery = Convert.ToString(Config.user.ID) + "|" + LockMacCode.MacCode + "|" + LockMacCode.GetMacName() + "|" + Config.common.AppName + "|" + Config.common.AppVersion;
        DataExchange.POSTData("I", attachquery);
      });
    }

    public Task DetachMachine()
    {
      return Task.Factory.StartNew(() =>
      {
        DataExchange.POSTData("J", LockMacCode.MacCode);
      });
    }

  }
}
