/*
 * Reports whether any network connection is available, without contacting a server.
 */
using System.Net.NetworkInformation;

namespace Services
{
  public static class Internet
  {
    public static bool IsConnectedToInternet()
    {
      return NetworkInterface.GetIsNetworkAvailable();
    }
  }
}
