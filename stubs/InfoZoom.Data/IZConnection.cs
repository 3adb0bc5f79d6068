// Stand-in for InfoZoom.Data, InfoZoom's own data provider that is installed with InfoZoom:
// only the members that InfoZoom.Office.Common calls.
using System;
using System.Diagnostics;

namespace InfoZoom.Data
{
  public class IZConnection
  {
    /// <summary>
    /// Editionsnummer der installierten InfoZoom-Version: Viewer; nur ein Test setzt eine andere
    /// </summary>
    public static string Edition = "1";

    public string Database
    {
      get { return Edition; }
    }

    public void Open()
    {
      if (Process.GetProcessesByName("InfoZoom").Length == 0)
      {
        throw new InvalidOperationException("InfoZoom läuft nicht");
      }
    }
  }
}
