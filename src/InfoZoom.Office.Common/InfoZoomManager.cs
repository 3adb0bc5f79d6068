/*
 * Finds the InfoZoom program through the default value of the HKLM open command for the
 * compressed-table file type, then uses that path to start InfoZoom, open a file in it, or show a
 * help topic through hh.exe. ShowInfoZoom checks for a process named InfoZoom. If one is running,
 * it brings that window forward, but only when an IZConnection opens and the edition is allowed.
 * Otherwise it starts a new instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using InfoZoom.Data;
using Microsoft.Win32;

namespace InfoZoom.Office.Common
{
  /// <summary>
  /// Methoden für generische InfoZoomanforderungen
  /// </summary>
  public class InfoZoomManager : IInfoZoomManager
  {
    /// <summary>
    /// Zeigt das InfoZoom-Applikationsfenster an
    /// </summary>
    public void ShowInfoZoom()
    {
      var izProcesses = Process.GetProcessesByName("InfoZoom");
      if (izProcesses.Length > 0)
      {
        ShowInfoZoomWindows();
      }
      else
      {
        OpenInfoZoom();
      }
    }

    /// <summary>
    /// Prüft ob das InfoZoom-Applikationsfenster geöffnet ist
    /// </summary>
    /// <returns>Geöffnet true</returns>
    public bool IsInfoZoomOpen()
    {
      return Process.GetProcessesByName("InfoZoom").Length > 0;
    }

    /// <summary>
    /// Prüft ob InfoZoom-AddIn unterstützt wird
    /// </summary>
    /// <returns>Unterstützt true</returns>
    public bool IsAddInAllowed()
    {
      // The edition is parsed as an integer from the Database property of a new IZConnection, so a
      // non-numeric value makes int.Parse throw. Only Professional, Evaluation, Business and OEM
      // return true.
      var edition = (InfoZoomEdition)int.Parse(new IZConnection().Database);
      return edition == InfoZoomEdition.Business ||
             edition == InfoZoomEdition.Evaluation ||
             edition == InfoZoomEdition.Professional ||
             edition == InfoZoomEdition.OEM;
    }

    #region StartUI
    /// <summary>
    /// Startet die InfoZoom-Applikation
    /// </summary>
    public void StartInfoZoom()
    {
      OpenInfoZoom();
    }

    /// <summary>
    /// Startet die InfoZoom-Applikation
    /// </summary>
    public void StartInfoZoom(string fileToImport)
    {
      //"C:\ProgramFiles\InfoZoom\InfoZoom.exe" "c:\InfoZoomTutorial\FileToImport.xls"
      Process.Start(GetInfoZoomPath(), string.Format("\"{0}\"", fileToImport));
    }
    #endregion
        
    #region HelpUI
    public void ShowInfoZoomHelp(string fileName)
    {
      // Help files are looked up relative to the folder that holds the executable found in the
      // registry.
      var info = new FileInfo(GetInfoZoomPath());
      string path = info.DirectoryName;

      string help = GetInfoZoomHelpFileName(path);
      string file = "::/hlp/iz/all/" + fileName;
      
      // hh.exe reads the "file.chm::/topic" form and opens that topic inside the compiled help
      // file.
      Process.Start("hh.exe", help + file);
    }
    #endregion
    
    #region InfoZoom-Applikation
    const string regPath = @"SOFTWARE\Classes\InfoZoom.CompressedTable\shell\open\command";

    /// <summary>
    /// Liefert den InfoZoom-Applikationspfad
    /// </summary>
    /// <returns>Der InfoZoom-Applikationspfad</returns>
    internal string GetInfoZoomPath()
    {
      // The registry view matches the bitness of the current process.
      var localMachineKey = RegistryKey.OpenBaseKey(
        RegistryHive.LocalMachine,
        Environment.Is64BitProcess ?
          RegistryView.Registry64 :
          RegistryView.Registry32);

      // If the key is missing, OpenSubKey returns null and the next line throws.
      RegistryKey registryKey = localMachineKey.OpenSubKey(regPath, false);
      
      var path = registryKey.GetValue("").ToString();
      // The last five characters of the command value are cut off, and the rest is used as the
      // executable path.
      return path.Substring(0, path.Length - 5);
    }

    /// <summary>
    /// Öffnet die InfoZoom-Applikation
    /// </summary>
    internal void OpenInfoZoom()
    {
      Process.Start(GetInfoZoomPath());
    }
    #endregion

    #region Private-Methoden
    private bool IsRightInfoZoomVersion
    {
      get
      {
        bool connect = false;
        try
        {
          // Any exception from Open is swallowed, so connect stays false and the window is not
          // brought forward.
          new IZConnection().Open();
          connect = true;
        }
        catch { }

        return connect && IsAddInAllowed();
      }
    }

    /// <summary>
    /// Holt das InfoZoom Applikationsfenster in den Vordergrund
    /// </summary>
    internal void ShowInfoZoomWindows()
    {
      if (!IsRightInfoZoomVersion)
      {
        return;
      }

      foreach (Process proc in Process.GetProcessesByName("InfoZoom"))
      {
        IntPtr handle = proc.MainWindowHandle;

        if (handle != IntPtr.Zero)
        {
          // Command 1 is SW_SHOWNORMAL, which restores a minimized window before it is brought to
          // the foreground.
          Win32Helper.ShowWindow(handle, 1);
          Win32Helper.SetForegroundWindow(handle);
          // Only the first InfoZoom process that has a main window is activated.
          break;
        }
      }
    }

    internal string GetInfoZoomHelpFileName(string path)
    {
      // Help files are tried in this order: the current culture's LCID, then 1033 unless the
      // culture is 1031, then 1031, then InfoZoom.chm in the install folder. For example, culture
      // 1036 tries Lang\1036, then Lang\1033, then Lang\1031.
      int lcid = Thread.CurrentThread.CurrentCulture.LCID;
      
      string helpFile = GetHelpFileName(path, lcid);
      if (File.Exists(helpFile))
      {
        return helpFile;
      }
      
      if(lcid != 1031)
      {
        helpFile = GetHelpFileName(path, 1033);
        if (File.Exists(helpFile))
        {
          return helpFile;
        }
      }

      helpFile = GetHelpFileName(path, 1031);
      if (File.Exists(helpFile))
      {
        return helpFile;
      }

      helpFile = path + "\\InfoZoom.chm";
      if (!File.Exists(helpFile))
      {
        // If no candidate file exists, the help request fails with this exception.
        throw new Exception("HelpFile");
      }

      return helpFile;
    }

    internal string GetHelpFileName(string path, int lcid)
    {
      // For example, path C:\IZ with lcid 1033 gives C:\IZ\Lang\1033\InfoZoom1033.chm.
      return string.Format(@"{0}\Lang\{1}\InfoZoom{1}.chm", path, lcid);
    }
    #endregion
  }
}
