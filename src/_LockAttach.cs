using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace _Lock
{
  public class _LockAttach
  {
    public Task AttachMachine()
    {
      Task tareaAttach=Task.Factory.StartNew(() =>
      {
        string attachquery = Convert.ToString(Config.user.ID) + "|" + LockMacCode.MacCode + "|" + LockMacCode.GetMacName() + "|" + Config.common.AppName + "|" + Config.common.AppVersion;
        DataExchange.POSTData("I", attachquery);
      });
      return tareaAttach;
    }

    public Task DetachMachine()
    {
      Task tareaDetach=Task.Factory.StartNew(() =>
      {
        string deattachquery = LockMacCode.MacCode;
        DataExchange.POSTData("J", deattachquery);
      });
      return tareaDetach;
    }

  }
}
