// The library's example: what an Office add-in does through IInfoZoomManager.
using System;
using InfoZoom.Office;
using InfoZoom.Office.Common;

/// <summary>
/// Outside the switch, the state lines print on every run.
/// </summary>
class Program
{
  static void Main(string[] args)
  {
    IInfoZoomManager manager = new InfoZoomManager();
    // The first argument picks the action. With no arguments the switch gets an empty string and
    // matches no case, so only the state is printed.
    switch (args.Length > 0 ? args[0] : "")
    {
      case "show":
        manager.ShowInfoZoom();
        break;
      case "start":
        if (args.Length > 1)
        {
          manager.StartInfoZoom(args[1]);
        }
        else
        {
          manager.StartInfoZoom();
        }
        break;
      // A "help" without a topic matches no case and opens nothing; a test relies on it still
      // printing both lines.
      case "help" when args.Length > 1:
        manager.ShowInfoZoomHelp(args[1]);
        break;
    }
    Console.WriteLine("InfoZoom open: " + manager.IsInfoZoomOpen());
    Console.WriteLine("Add-in allowed: " + manager.IsAddInAllowed());
  }
}
