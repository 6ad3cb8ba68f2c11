// Stand-in for the licence server, which can't be had here. It prints each request's
// option and data and answers every one with the refusal RN: it grants nothing, ever.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace LicenceServer
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      Serve(Listen(args[0]), Console.WriteLine);
    }

    public static HttpListener Listen(string prefix)
    {
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add(prefix);
      listener.Start();
      return listener;
    }

    public static void Serve(HttpListener listener, Action<string> received)
    {
      while (true)
      {
        HttpListenerContext context = listener.GetContext();
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        received(form["option"] + " " + form["data"]);
        byte[] answer = Encoding.UTF8.GetBytes("RN");
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
      }
    }
  }
}
