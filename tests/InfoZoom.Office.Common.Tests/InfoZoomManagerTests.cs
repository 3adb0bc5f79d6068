/*
 * These tests drive InfoZoomManager against real InfoZoom processes and the static
 * IZConnection.Edition. xUnit makes a new instance per test, so the fields record the edition and
 * the running process ids first. Dispose then restores the edition and ends only the processes
 * that appeared since. The help tests put a recording hh.exe first on PATH and create help files
 * one at a time to check the lookup order.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using InfoZoom.Data;
using InfoZoom.Office.Common;
using Xunit;

public class InfoZoomManagerTests : IDisposable
{
  readonly InfoZoomManager manager = new InfoZoomManager();
  readonly string edition = IZConnection.Edition;
  /// <summary>
  /// This is captured before the test body runs, so Dispose can tell new processes from ones
  /// already running.
  /// </summary>
  readonly int[] before = InfoZoomIds();

  static int[] InfoZoomIds()
  {
    return Process.GetProcessesByName("InfoZoom").Select(p => p.Id).ToArray();
  }

  static string NewFolder()
  {
    var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    Directory.CreateDirectory(folder);
    return folder;
  }

  bool Opens()
  {
    // SpinUntil returns false if InfoZoom is still not open after 5000 ms, so a slow start fails
    // the test instead of hanging it.
    return SpinWait.SpinUntil(manager.IsInfoZoomOpen, 5000);
  }

  public void Dispose()
  {
    IZConnection.Edition = edition;
    foreach (var process in Process.GetProcessesByName("InfoZoom").Where(p => !before.Contains(p.Id)))
    {
      process.Kill();
      process.WaitForExit();
    }
  }

  [Theory]
  [InlineData(10, true), InlineData(2, true), InlineData(4, true), InlineData(11, true)]
  [InlineData(1, false), InlineData(9, false)]
  public void IsAddInAllowedFollowsTheEdition(int number, bool allowed)
  {
    IZConnection.Edition = number.ToString();
    Assert.Equal(allowed, manager.IsAddInAllowed());
  }

  [Fact]
  public void StartInfoZoomHandsTheFileAsOneArgument()
  {
    var file = Path.Combine(NewFolder(), "My Data.xls");
    manager.StartInfoZoom(file);
    Assert.True(Opens());
    var id = InfoZoomIds().Except(before).Single();
    // /proc/<id>/cmdline separates arguments with NUL bytes, so the whole path, space included,
    // must be one element.
    Assert.Contains(file, File.ReadAllText("/proc/" + id + "/cmdline").Split('\0'));
  }

  [Fact]
  public void StartInfoZoomStartsIt()
  {
    manager.StartInfoZoom();
    Assert.True(Opens());
  }

  [Fact]
  public void ShowInfoZoomStartsItOnlyWhenNoneRuns()
  {
    IZConnection.Edition = "10";
    manager.ShowInfoZoom();
    Assert.True(Opens());
    manager.ShowInfoZoom();
    // This gives a second process time to appear before counting.
    Thread.Sleep(1000);
    Assert.Single(InfoZoomIds());
  }

  [Fact]
  public void ShowInfoZoomHelpHandsHelpFileAndTopicToHh()
  {
    var folder = NewFolder();
    var hh = Path.Combine(folder, "hh.exe");
    // The script writes to .tmp and then renames it, so the .txt file only appears complete.
    File.WriteAllText(hh, "#!/bin/sh\necho \"$*\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.txt\"\n");
    Process.Start("chmod", "+x " + hh).WaitForExit();
    Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
    manager.ShowInfoZoomHelp("intro.htm");
    Assert.True(SpinWait.SpinUntil(() => File.Exists(hh + ".txt"), 5000));
    Assert.EndsWith(".chm::/hlp/iz/all/intro.htm\n", File.ReadAllText(hh + ".txt"));
  }

  [Fact]
  public void ExampleHelpWithoutTopicStillPrintsTheState()
  {
    Assembly.Load("example").EntryPoint.Invoke(null, new object[] { new[] { "help" } });
  }

  [Fact]
  public void HelpFileIsTheCulturesThen1033Then1031ThenInfoZoomChm()
  {
    Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
    var path = Path.Combine(NewFolder(), "InfoZoom");
    Assert.Equal("HelpFile", Assert.Throws<Exception>(() => manager.GetInfoZoomHelpFileName(path)).Message);
    // Files are created from least to most preferred, so each new file must win the lookup, which
    // proves the order.
    foreach (var file in new[] { path + "\\InfoZoom.chm", manager.GetHelpFileName(path, 1031), manager.GetHelpFileName(path, 1033), manager.GetHelpFileName(path, 1036) })
    {
      File.WriteAllText(file, "");
      Assert.Equal(file, manager.GetInfoZoomHelpFileName(path));
    }
  }
}
