using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace _Lock
{
  public static class DataExchange
  {
    // Posts the option and its data to the licence server; String.Empty when no answer comes.
    public static string POSTData(string option, string data)
    {
      try
      {
        using (WebClient client = new WebClient())
        {
          NameValueCollection form = new NameValueCollection { { "option", option }, { "data", data } };
          return Encoding.UTF8.GetString(client.UploadValues(Config.configData.ServerUrl, form));
        }
      }
      catch (WebException)
      {
        return String.Empty;
      }
    }
  }
}
