// A stand-in for the game's exchange-code server: a GET of PREFIX + CODE answers the reward type
// that codes.txt gives that code (lines "CODE TYPE"), else "error".
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class CodeServer {
  public const string prefix = "http://localhost:8642/code/";

  public static HttpListener Start() {
    var codes = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "codes.txt"))
      .Select(line => line.Split(' ')).ToDictionary(p => p[0], p => p[1]);
    HttpListener listener = new HttpListener();
    listener.Prefixes.Add(prefix);
    listener.Start();
    new Thread(() => {
      while (listener.IsListening) {
        try {
          HttpListenerContext context = listener.GetContext();
          string code = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(new Uri(prefix).AbsolutePath.Length));
          byte[] answer = Encoding.UTF8.GetBytes(codes.TryGetValue(code, out string type) ? type : "error");
          context.Response.OutputStream.Write(answer, 0, answer.Length);
          context.Response.Close();
        } catch (HttpListenerException) {
          return;
        }
      }
    }) { IsBackground = true }.Start();
    return listener;
  }

  static void Main() {
    Start();
    Console.WriteLine("code server on " + prefix);
    Thread.Sleep(Timeout.Infinite);
  }
}
