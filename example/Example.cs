// Example: copies the files of the configured source folder to a destination folder
// when they are newer, joining Cns, CommandLine and ConfigFile as a console tool does.

using System.IO;
using ConsLib;

namespace ConsLib.Example
{
  public static class Program
  {
    private static string configSpec;
    private static string destination;

    public static int Main(string[] args)
    {
      Cns.InitializeCns();
      Cns.CmdLnHelp = new string[]
      {
        "  Example /config:<file> [/log:<folder>] <destination folder>",
        Cns.ArgTitleStr,
        "  /config:<file>        the XML configuration file that names the source folder.",
        "  /log:<folder>         the folder of the log file (else the config file's).",
        "  <destination folder>  the folder that the newer files are copied to.",
        Cns.ArgSyntaxHelpTxt
      };

      CommandLine commandLine = new CommandLine(2, 1, Cns.CmdLnHelpOption.ShowHowToGetHelp);
      // Mono maps backslashes only in absolute paths, so each path is made full.
      commandLine.DefineFlagArg("config", "Configuration file", true, false, true, true,
        flag => { configSpec = Path.GetFullPath(flag.argContent); return true; });
      commandLine.DefineFlagArg("log", "Log folder", false, false, true, true,
        flag => Cns.OpenLogFile(Path.GetFullPath(flag.argContent), "example.log"));
      commandLine.DefineSimpleArg(true, true, 1, "Destination folder",
        argument => { destination = Path.GetFullPath(argument.argContent); return true; });
      Cns.cmdLn = commandLine;

      int failed = 1;
      // The config file's <CmdLnArgs> run the /log handler unless the command line gave /log.
      if (commandLine.ParseArgs(ref args) && Cns.LoadConfigFile(configSpec, false))
      {
        failed = CopyNewerFiles();
      }
      Cns.CloseCns();
      return failed > 0 ? 1 : 0;
    }

    private static int CopyNewerFiles()
    {
      Cns.ShowBanner("ConsLib Example", "Copy newer files", true, true);
      ConfigPath source = Cns.config.getFolderByName("source");
      if (source == null || !source.exists)
      {
        Cns.ReportError("The config file names no existing 'source' folder.");
        return 1;
      }
      if (!Cns.EstablishFolder(destination, "destination", false, false)) { return 1; }

      int added = 0, updated = 0, upToDate = 0, failed = 0;
      foreach (string file in Directory.GetFiles(source.fullPath))
      {
        int result = Cns.copyNewerFile(file, destination);
        if (result == Cns.createValue) { added++; }
        else if (result == Cns.updateValue) { updated++; }
        else if (result == Cns.noActValue) { upToDate++; }
        else { failed++; }
      }

      Cns.WriteNewLine();
      Cns.Report(added + " added, " + updated + " updated, " + upToDate + " already up to date, " + failed + " failed.");
      Cns.ReportTotalElapsedTime(true, true);
      return failed;
    }
  }
}
