using System;
using System.Runtime.InteropServices;

namespace InfoZoom.Office
{
  /// <summary>
  /// Numbering starts at 1, so default(InfoZoomEdition), which is 0, matches no edition.
  /// </summary>
  internal enum InfoZoomEdition
  {
    Viewer = 1,
    Evaluation = 2,
    Desktop = 3,
    Professional = 4,
    Notes = 5,
    SDK = 6,
    Light = 7,
    Explorer = 8,
    Standard = 9,
    Business = 10,
    OEM = 11,
    ViewerPlus = 12,
  }

  /// <summary>
  /// Methoden für generische InfoZoomanforderungen
  /// </summary>
  public interface IInfoZoomManager
  {
    /// <summary>
    /// Zeigt das InfoZoom-Applikationsfenster an
    /// </summary>
    void ShowInfoZoom();
    /// <summary>
    /// Prüft ob das InfoZoom-Applikationsfenster geöffnet ist
    /// </summary>
    bool IsInfoZoomOpen();
    /// <summary>
    /// Prüft ob InfoZoom-AddIn unterstützt wird
    /// </summary>
    bool IsAddInAllowed();
    /// <summary>
    /// Startet die InfoZoom-Applikation
    /// </summary>
    void StartInfoZoom();
    /// <summary>
    /// Startet die InfoZoom-Applikation mit einer zu importierenden Datei
    /// </summary>
    void StartInfoZoom(string fileToImport);
    /// <summary>
    /// Zeigt ein Thema der InfoZoom-Hilfe an
    /// </summary>
    void ShowInfoZoomHelp(string fileName);
  }

  internal static class Win32Helper
  {
    /// <summary>
    /// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error when this
    /// returns false.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern bool SetForegroundWindow(IntPtr handle);

    /// <summary>
    /// cmd is a Win32 SW_* show command. The result tells whether the window was visible before,
    /// not whether the call succeeded.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern bool ShowWindow(IntPtr handle, int cmd);
  }
}
