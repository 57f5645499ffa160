using System;
using LansaNix.Mobile;

// A game's part: start the engine with its licence key and report what comes back.
class Listener : EventListener
{
  public override void OnError(SystemError error)
  {
    Console.WriteLine("OnError: " + error.ErrorCode + " " + error.Error);
  }
}

class Log : ILogHandler
{
  public override void WriteLog(Severity severity, string message, uint length)
  {
    Console.WriteLine("[" + severity + "] " + message);
  }
}

static class Program
{
  static void Main(string[] args)
  {
    string licenseKey = args.Length > 0 ? args[0] : "";
    UISystem system = LansaNix_Native.InitializeUISystem(licenseKey, new SystemSettings(), new Listener(), Severity.Info, new Log(), new FileHandler());
    Console.WriteLine(system != null ? "UISystem started" : "No UISystem");
  }
}
