/*
 * Checks ConfigFile loading and its look-ups on XML files written into the test's temp folder.
 * WriteConfig wraps the section markup in a Config root and puts that folder in place of {folder},
 * so absolute paths can appear in the XML. The first tests load through ConfigFile.LoadConfigFile
 * and query the typed getters. The later ones go through Cns.LoadConfigFile, which keeps its
 * result in Cns.config and passes CmdLnArgs entries to the handlers of Cns.cmdLn. A bad file must
 * make the load return false and print a message to the captured console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace ConsLib.Tests
{
  public class ConfigFileTests : CnsTestBase
  {
    private string WriteConfig(string name, string sections)
    {
      return WriteFile(name, "<Config>" + sections.Replace("{folder}", folder) + "</Config>");
    }

    /// <summary>
    /// Creates root/child/data.txt on disk, then describes it with child listed before the root it
    /// names. This shows that a rootId may point to a folder declared later in the file.
    /// </summary>
    private ConfigFile LoadTree()
    {
      Directory.CreateDirectory(Path.Combine(folder, "root", "child"));
      File.WriteAllText(Path.Combine(folder, "root", "child", "data.txt"), "data");
      ConfigFile config = new ConfigFile();
      Assert.True(config.LoadConfigFile(WriteConfig("tree.xml",
        "<Folders><folder id='child' rootId='root'>child</folder><folder id='root'>{folder}/root</folder></Folders>" +
        "<Files><file id='data' rootId='child'>data.txt</file></Files>"), null, null));
      return config;
    }

    [Fact]
    public void LoadConfigFileReadsEachSectionForTheLookUps()
    {
      ConfigFile config = LoadTree();
      Assert.True(config.LoadConfigFile(WriteConfig("values.xml",
        "<Strings><string id='name'> Alpha </string><string id='blank'></string></Strings>" +
        "<Ints><int id='count'> 42 </int></Ints><Floats><float id='ratio'>1.5</float></Floats>"), null, null));
      int count;
      double ratio;

      // A folder built on a root is joined with backslashes and ends with one, giving
      // {folder}/root\child\. The root's own text keeps its forward slash.
      Assert.Equal(folder + "/root\\child\\", config.getFullPathByName("child", null));
      Assert.True(config.getFolderByName("child").exists);
      Assert.Equal(folder + "/root\\child\\data.txt", config.getFilePathByName("data", null));
      Assert.True(config.getFileByName("data").exists);
      // String values are trimmed. An empty value falls back to the default, just as a missing id
      // does.
      Assert.Equal("Alpha", config.getStringByName("name", "default"));
      Assert.Equal("default", config.getStringByName("blank", "default"));
      Assert.Equal("default", config.getStringByName("missing", "default"));
      // The int text ' 42 ' has spaces around it and still parses as 42.
      Assert.True(config.getIntByName("count", out count));
      Assert.Equal(42, count);
      Assert.True(config.getFloatByName("ratio", out ratio));
      Assert.Equal(1.5, ratio);
      // A missing id makes the numeric getters return false. The path getters return the default
      // passed in instead.
      Assert.False(config.getIntByName("missing", out count));
      Assert.Equal("fallback", config.getFullPathByName("missing", "fallback"));
    }

    [Fact]
    public void WithoutASpecTheDefaultNameIsUsedAndABareNameTakesTheDefaultPath()
    {
      WriteConfig(Cns.defaultConfigName, "<Strings><string id='which'>default</string></Strings>");
      WriteConfig("named.xml", "<Strings><string id='which'>named</string></Strings>");
      ConfigFile config = new ConfigFile();

      // A null spec loads the file named Cns.defaultConfigName from the given default path.
      Assert.True(config.LoadConfigFile(null, folder, null));
      // The stored path and name together give the folder, one backslash and the default name.
      Assert.Equal(folder + "\\" + Cns.defaultConfigName, config.cfgFilePath + config.cfgFileName);
      Assert.Equal("default", config.getStringByName("which", null));
      // Clear drops the first load's values, so the next check can only see named.xml.
      config.Clear();
      // A bare file name is looked up in the same default path.
      Assert.True(config.LoadConfigFile("named.xml", folder, null));
      Assert.Equal("named", config.getStringByName("which", null));
    }

    [Fact]
    public void EnvironmentVariablesOverrideFolderAndFilePaths()
    {
      Environment.SetEnvironmentVariable("CONSLIB_TEST_FOLDER", folder + "/elsewhere");
      Environment.SetEnvironmentVariable("CONSLIB_TEST_FILE", "other.txt");
      try
      {
        ConfigFile config = new ConfigFile();
        // The envVar values replace the XML text. The work folder becomes {folder}/elsewhere
        // rather than {folder}/work, and input becomes other.txt inside that moved folder.
        Assert.True(config.LoadConfigFile(WriteConfig("env.xml",
          "<Folders><folder id='work' envVar='CONSLIB_TEST_FOLDER'>{folder}/work</folder></Folders>" +
          "<Files><file id='input' rootId='work' envVar='CONSLIB_TEST_FILE'>input.txt</file></Files>"), null, null));

        Assert.Equal(folder + "/elsewhere\\", config.getFullPathByName("work", null));
        Assert.Equal(folder + "/elsewhere\\other.txt", config.getFilePathByName("input", null));
      }
      finally
      {
        // The variables are cleared in finally so that later tests cannot pick them up.
        Environment.SetEnvironmentVariable("CONSLIB_TEST_FOLDER", null);
        Environment.SetEnvironmentVariable("CONSLIB_TEST_FILE", null);
      }
    }

    /// <summary>
    /// The rows cover a missing file, malformed XML, a folder without an id, a duplicate string id,
    /// an int that is not a number, a float with trailing text and a file whose rootId names no
    /// folder. Some messages name the item by its index and others by its id, as the rows show.
    /// </summary>
    [Theory]
    [InlineData(null, "Cannot find the specified XML configuration file")]
    [InlineData("<Folders>", "Cannot load the specified XML configuration file ('bad.xml');")]
    [InlineData("<Folders><folder>x</folder></Folders>", "no ID found for folder #0.")]
    [InlineData("<Strings><string id='a'/><string id='a'/></Strings>", "string id='a' is used more than once.")]
    [InlineData("<Ints><int id='n'>ten</int></Ints>", "Int #0 was not parsable as an integer.")]
    [InlineData("<Floats><float id='f'>1.5x</float></Floats>", "Float with id='f' was not parsable as a floating-point number.")]
    [InlineData("<Files><file id='f' rootId='nowhere'>f.txt</file></Files>", "The root folder with id=\"nowhere\" is not in the folder list.")]
    public void ABadConfigFileIsReportedAndFailsTheLoad(string sections, string message)
    {
      // A null row writes no file, so bad.xml does not exist and the load must report that it
      // cannot be found.
      string spec = sections == null ? Path.Combine(folder, "bad.xml") : WriteConfig("bad.xml", sections);

      Assert.False(new ConfigFile().LoadConfigFile(spec, null, null));
      Assert.Contains(message, Printed);
    }

    [Fact]
    public void FloatsReadTheSameWhateverTheCulture()
    {
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      // German culture uses a comma as the decimal separator and would read 1.5 differently. The
      // test still expects 1.5 from the loaded value.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
      try
      {
        ConfigFile config = new ConfigFile();
        double ratio;
        Assert.True(config.LoadConfigFile(WriteConfig("floats.xml", "<Floats><float id='ratio'>1.5</float></Floats>"), null, null));
        Assert.True(config.getFloatByName("ratio", out ratio));
        Assert.Equal(1.5, ratio);
      }
      finally
      {
        // The thread culture is restored in finally so that later tests run under the original
        // culture.
        Thread.CurrentThread.CurrentCulture = culture;
      }
    }

    [Fact]
    public void MovingAFolderMovesItsDependentsAndRefreshesExists()
    {
      ConfigFile config = LoadTree();

      // Moving root also moves child, which is built on root, and data.txt, which lies under
      // child. The moved folder does not exist, so exists turns false for all three.
      Assert.True(config.setFolderPathByName("root", folder + "/moved"));
      Assert.False(config.getFolderByName("root").exists);
      Assert.False(config.getFolderByName("child").exists);
      Assert.Equal(folder + "/moved\\child\\", config.getFullPathByName("child", null));
      Assert.False(config.getFileByName("data").exists);
      Assert.Equal(folder + "/moved\\child\\data.txt", config.getFilePathByName("data", null));

      // Moving back turns exists true again for the dependents too, so a path change re-checks
      // every item built on it.
      Assert.True(config.setFolderPathByName("root", folder + "/root"));
      Assert.True(config.getFolderByName("root").exists);
      Assert.True(config.getFolderByName("child").exists);
      Assert.True(config.getFileByName("data").exists);
    }

    [Fact]
    public void ConfigFileArgumentsRunTheirHandlersUnlessTheCommandLineGaveThem()
    {
      List<string> seen = new List<string>();
      CommandLine commandLine = new CommandLine(2, 1, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("log", "Log folder", false, false, true, true, flag => { seen.Add("log=" + flag.argContent); return true; });
      commandLine.DefineFlagArg("mode", "Mode", false, false, true, true, flag => { seen.Add("mode=" + flag.argContent); return true; });
      commandLine.DefineSimpleArg(false, true, 1, "Target", argument => { seen.Add("target=" + argument.argContent); return true; });
      // Cns.LoadConfigFile matches CmdLnArgs entries against Cns.cmdLn, so the CommandLine must be
      // stored there before loading.
      Cns.cmdLn = commandLine;
      string[] args = { "/mode:fast" };

      Assert.True(commandLine.ParseArgs(ref args));
      // The command line already gave /mode, so the config's mode entry is skipped. LOG still
      // matches log despite its case. The entry without a flag reaches the Target handler.
      Assert.True(Cns.LoadConfigFile(WriteConfig("args.xml",
        "<CmdLnArgs><cmdArg flag='LOG'>logs</cmdArg><cmdArg flag='mode'>slow</cmdArg><cmdArg order='0'>out</cmdArg></CmdLnArgs>"), false));
      // The handlers run in this order: the command-line flag during the parse, then the config
      // entries in file order.
      Assert.Equal(new[] { "mode=fast", "log=logs", "target=out" }, seen);
    }

    /// <summary>
    /// A flag name with no definition fails the load. So does an empty entry for /log, whose
    /// definition requires content.
    /// </summary>
    [Theory]
    [InlineData("<cmdArg flag='nothing'>x</cmdArg>", "Unrecognized flag argument in config file: /nothing.")]
    [InlineData("<cmdArg flag='log'></cmdArg>", "A /log command-line argument in the config file is missing required content.")]
    public void ABadConfigFileArgumentFailsTheLoad(string argument, string message)
    {
      CommandLine commandLine = new CommandLine(1, 0, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("log", "Log folder", false, false, true, true, null);
      Cns.cmdLn = commandLine;

      Assert.False(Cns.LoadConfigFile(WriteConfig("args.xml", "<CmdLnArgs>" + argument + "</CmdLnArgs>"), false));
      Assert.Contains(message, Printed);
    }

    [Fact]
    public void LoadingAnotherConfigFileClearsTheFirstUnlessAdding()
    {
      string first = WriteConfig("first.xml", "<Strings><string id='first'>1</string></Strings>");
      string second = WriteConfig("second.xml", "<Strings><string id='second'>2</string></Strings>");

      Assert.True(Cns.LoadConfigFile(first, false));
      // Loading with false replaces what was loaded before, so first's string is gone once second
      // is loaded.
      Assert.True(Cns.LoadConfigFile(second, false));
      Assert.Null(Cns.config.getStringByName("first", null));
      // Loading with true adds the file, so second's values stay alongside first's.
      Assert.True(Cns.LoadConfigFile(first, true));
      Assert.Equal("1", Cns.config.getStringByName("first", null));
      Assert.Equal("2", Cns.config.getStringByName("second", null));
    }
  }
}
