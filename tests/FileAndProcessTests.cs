/*
 * Checks Cns file copying, folder clean-up, dated folders, external process runs and small path,
 * environment and XML helpers, using files in the test's temp folder. Copy results are compared
 * with Cns.createValue, updateValue, noActValue and errorValue. Each copy also prints a dotted
 * progress line, which CopyLine rebuilds. The process tests run sh and sleep, so they need a
 * Unix-like host with both commands on the path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using Xunit;

namespace ConsLib.Tests
{
  public class FileAndProcessTests : CnsTestBase
  {
    /// <summary>
    /// A copy line is eight spaces, then the file name padded with dots to 60 characters, then the
    /// message.
    /// </summary>
    private static string CopyLine(string fileName, string message)
    {
      return "        " + fileName.PadRight(60, '.') + message;
    }

    /// <summary>
    /// sh runs head, which writes 200000 bytes from /dev/zero to standard output.
    /// </summary>
    private const string Flood = "-c \"head -c 200000 /dev/zero\"";

    [Fact]
    public void CopyNewerFileAddsThenSkipsThenUpdates()
    {
      string source = WriteFile("report.txt", "new");
      string destination = Path.Combine(folder, "out");
      Directory.CreateDirectory(destination);

      Assert.Equal(Cns.createValue, Cns.copyNewerFile(source, destination));
      Assert.Equal(Cns.noActValue, Cns.copyNewerFile(source, destination));
      // Setting the copy's time a minute back makes the source newer, so the next call updates the
      // copy instead of skipping it.
      File.SetLastWriteTime(Path.Combine(destination, "report.txt"), DateTime.Now.AddMinutes(-1));
      Assert.Equal(Cns.updateValue, Cns.copyNewerFile(source, destination));
      // A missing destination folder gives errorValue. The error line names that folder with a
      // trailing backslash.
      Assert.Equal(Cns.errorValue, Cns.copyNewerFile(source, Path.Combine(folder, "missing")));

      Assert.Equal("new", File.ReadAllText(Path.Combine(destination, "report.txt")));
      // StartsWith is used because the error line goes on after the semicolon.
      Assert.StartsWith(Lines(CopyLine("report.txt", "was added."), CopyLine("report.txt", "(already up to date)."),
        CopyLine("report.txt", "was updated.")) + "  ERROR: Could not copy file 'report.txt' to '" + folder + "/missing\\';", Printed);
    }

    [Fact]
    public void SourceFilesCountAsNewerOnlyWhenMoreThanFourSecondsNewer()
    {
      string source = WriteFile("source.txt", "s");
      string destination = WriteFile("destination.txt", "d");
      DateTime now = DateTime.Now;
      File.SetLastWriteTime(source, now);

      // A destination 3 seconds older counts as up to date, while one 5 seconds older is updated.
      // This places the threshold between those two values.
      File.SetLastWriteTime(destination, now.AddSeconds(-3));
      Assert.Equal(Cns.noActValue, Cns.IsSrcFileNewer(source, destination, "source.txt"));
      File.SetLastWriteTime(destination, now.AddSeconds(-5));
      Assert.Equal(Cns.updateValue, Cns.IsSrcFileNewer(source, destination, "source.txt"));
      // A missing destination means create. A missing source is an error and prints its own
      // message.
      Assert.Equal(Cns.createValue, Cns.IsSrcFileNewer(source, Path.Combine(folder, "absent.txt"), "source.txt"));
      Assert.Equal(Cns.errorValue, Cns.IsSrcFileNewer(Path.Combine(folder, "absent.txt"), destination, "absent.txt"));
      Assert.Contains("Couldn't get the date of source-file 'absent.txt'!", Printed);
    }

    [Fact]
    public void FolderHousekeepingCreatesAndEmptiesFolders()
    {
      string work = Path.Combine(folder, "work");
      string sub = Path.Combine(work, "sub");

      Assert.True(Cns.EstablishFolder(work, "work", false, false));
      Directory.CreateDirectory(Path.Combine(sub, "deeper"));
      File.WriteAllText(Path.Combine(work, "a.txt"), "a");
      File.WriteAllText(Path.Combine(sub, "b.txt"), "b");

      // Only the files at the top level are checked here, and the subfolder survives.
      Assert.True(Cns.deleteAllFilesInFolder(work));
      Assert.Empty(Directory.GetFiles(work));
      Assert.True(Directory.Exists(sub));
      // With false, emptyFolder leaves sub in place.
      Assert.True(Cns.emptyFolder(work, false));
      Assert.True(Directory.Exists(sub));
      File.WriteAllText(Path.Combine(work, "a.txt"), "a");
      // deleteAllSubfolders removes sub but keeps the top-level file.
      Assert.True(Cns.deleteAllSubfolders(work));
      Assert.False(Directory.Exists(sub));
      Assert.True(File.Exists(Path.Combine(work, "a.txt")));
      Directory.CreateDirectory(sub);
      // Calling EstablishFolder with both options true on an existing folder leaves the folder
      // with no entries at all.
      Assert.True(Cns.EstablishFolder(work, "work", true, true));
      Assert.Empty(Directory.GetFileSystemEntries(work));
      Assert.True(Cns.emptyAndDeleteFolder(work));
      Assert.False(Directory.Exists(work));
    }

    [Fact]
    public void GetEmptyDatedFolderNamesTheFolderForTheGivenDay()
    {
      DateTime yesterday = DateTime.Now.AddDays(-1);
      string dated = Path.Combine(folder, "Reports" + yesterday.ToString("_yyyy-MM-dd"));
      Directory.CreateDirectory(Path.Combine(dated, "old"));
      File.WriteAllText(Path.Combine(dated, "old.txt"), "old");

      // The folder for yesterday already holds a file and a subfolder.
      string result = Cns.GetEmptyDatedFolder(folder, "Reports", yesterday);

      // The name gets the day as _yyyy-MM-dd and the path ends with a backslash. The existing
      // folder is kept but emptied.
      Assert.Equal(folder + "\\Reports" + yesterday.ToString("_yyyy-MM-dd") + "\\", result);
      Assert.True(Directory.Exists(dated));
      Assert.Empty(Directory.GetFileSystemEntries(dated));
    }

    [Fact]
    public async Task RunProcessReportsAFailedRunWithItsArgumentsAndOutput()
    {
      // The arguments are the program, its arguments, the working folder, a name, an optional
      // message, a limit in seconds and a wait option. A zero exit prints nothing.
      Assert.True(Cns.runProcess("sh", "-c \"exit 0\"", folder, "shell", null, 10, false));
      Assert.Equal("", Printed);
      Assert.False(Cns.runProcess("sh", "-c \"echo broken; exit 3\"", folder, "shell", null, 10, false));
      // A nonzero exit prints the failure, the arguments and the process's own output.
      Assert.Contains("sh run failed!\r\n   (args: -c \"echo broken; exit 3\")\r\n   broken", Printed);
      // sleep 5 with a 1-second limit is reported as a timeout.
      Assert.False(Cns.runProcess("sleep", "5", folder, "sleeper", null, 1, false));
      Assert.Contains("sleep run timed out...\r\n   (args: 5)", Printed);
      // Output larger than a pipe holds must not stall the tool; a stalled run never returns.
      Task<bool> flood = Task.Run(() => Cns.runProcess("sh", Flood, folder, "flood", null, 10, false));
      // WhenAny returns flood only if it finishes within 20 seconds. A stall therefore fails this
      // assertion rather than holding the test forever.
      Assert.Same(flood, await Task.WhenAny(flood, Task.Delay(TimeSpan.FromSeconds(20))));
      Assert.True(await flood);
    }

    [Fact]
    public void WaitForProcessFailsAToolThatOutlivesItsWait()
    {
      // With the last argument true, the message and the time taken are printed.
      Assert.True(Cns.runProcess("sh", "-c \"exit 0\"", folder, "quick", "Running quick", 5, true));
      Assert.Contains("Running quick", Printed);
      Assert.Contains("(quick operation took: ", Printed);
      Assert.True(Cns.runProcess("sh", Flood, folder, "flood", null, 10, true));
      // With the wait option, sleep 3 under a 1-second limit is reported as a failed run. The
      // start line is also printed.
      Assert.False(Cns.runProcess("sleep", "3", folder, "sleeper", null, 1, true));
      Assert.Contains("...starting sleeper...", Printed);
      Assert.Contains("  ERROR: sleeper run failed!", Printed);
    }

    [Fact]
    public void PathHelpersEndWithOneBackslash()
    {
      string path = "data";
      Cns.endPathWithBackslash(ref path);
      // A second call adds no second backslash.
      Cns.endPathWithBackslash(ref path);
      Environment.SetEnvironmentVariable("CONSLIB_TEST_PATH", "data");
      try
      {
        Assert.Equal("data\\", path);
        // The path variant appends a backslash to the variable's value, while the string variant
        // returns it as it is. A missing variable returns the default unchanged in both.
        Assert.Equal("data\\", Cns.getPathEnvironmentVariable("CONSLIB_TEST_PATH", "default"));
        Assert.Equal("data", Cns.getStringEnvironmentVariable("CONSLIB_TEST_PATH", "default"));
        Assert.Equal("default", Cns.getPathEnvironmentVariable("CONSLIB_TEST_MISSING", "default"));
        Assert.Equal("default", Cns.getStringEnvironmentVariable("CONSLIB_TEST_MISSING", "default"));
      }
      finally
      {
        Environment.SetEnvironmentVariable("CONSLIB_TEST_PATH", null);
      }
    }

    [Fact]
    public void XmlAttributesAreTrimmedAndBlankOrAbsentOnesAreNull()
    {
      XmlDocument document = new XmlDocument();
      document.LoadXml("<item name=' value ' blank='  '/>");

      // Attribute values are trimmed. A whitespace-only attribute and an absent one both give
      // null.
      Assert.Equal("value", Cns.getXmlAttribute(document.DocumentElement, "name"));
      Assert.Null(Cns.getXmlAttribute(document.DocumentElement, "blank"));
      Assert.Null(Cns.getXmlAttribute(document.DocumentElement, "absent"));
    }
  }
}
