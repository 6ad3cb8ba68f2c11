using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace _Lock
{
  public static class LockMacCode
  {
    // The physical address of the first network interface that is up and not loopback.
    public static string MacCode
    {
      get
      {
        NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        return nic == null ? String.Empty : nic.GetPhysicalAddress().ToString();
      }
    }

    public static string GetMacName()
    {
      return Environment.MachineName;
    }
  }
}
