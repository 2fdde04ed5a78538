/*
 * Checks Cns console and log output by comparing the captured console text with exact expected
 * lines. The tests change line length, indent and column settings, and CnsTestBase puts them back
 * after each test. Several tests open a log file in the temp folder to see which writes reach the
 * log, the console or both. Output that contains the clock or a user name is matched loosely.
 */
using System;
using System.IO;
using Xunit;

namespace ConsLib.Tests
{
  public class OutputTests : CnsTestBase
  {
    [Fact]
    public void ReportsFollowTheIndentationAndLinesTheLineLength()
    {
      Cns.LineLength = 12;
      // With these settings a level indents 1 space plus 3 per level. The start at level 1 gives 4
      // spaces. Two increments stop at level 2, giving 7 spaces rather than 10. A decrement at
      // level 0 stays at 1 space.
      Cns.SetIndentSettings(1, 3, 1, 0, 2);
      Cns.Report("one");
      Cns.IncrementIndent();
      Cns.IncrementIndent();
      Cns.Report("two");
      Cns.IndentLevel = 0;
      Cns.DecrementIndent();
      Cns.ReportSelectively("three", true, false);
      // hidden goes to the log only, so it never reaches the console.
      Cns.ReportSelectively("hidden", false, true);
      // Both rules span the 12-character line length.
      Cns.WriteSingleLine();
      Cns.WriteDoubleLine();
      Cns.WriteNewLine();

      Assert.Equal(Lines("    one", "       two", " three", "------------", "============", ""), Printed);
    }

    [Fact]
    public void ColumnsArePaddedWithTheirFillCharacters()
    {
      // The margin is one '>'. Every column but the last is padded to 3 characters with its own
      // fill, and the last column is written bare.
      Cns.SetColumnMargin(1, '>');
      Cns.SetColumn(0, 3, '.');
      Cns.SetColumn(1, 3, ' ');
      Cns.SetColumn(2, 3, '-');
      Cns.SetColumn(3, 3, '+');
      Cns.TwoColumnWrite("a", "b", true, false);
      Cns.ThreeColumnWrite("a", "b", "c", true, false);
      Cns.FourColumnWrite("a", "b", "c", "d", true, false);
      Cns.FiveColumnWrite("a", "b", "c", "d", "e", true, false);
      // These overloads take the margin and each width and fill directly. The leading 2 gives two
      // spaces of margin in place of the '>' margin.
      Cns.TwoColumnWrite(2, "a", 2, '.', "b", true, false);
      Cns.ThreeColumnWrite(2, "a", 2, '.', "b", 2, ':', "c", true, false);
      Cns.FourColumnWrite(2, "a", 2, '.', "b", 2, ':', "c", 2, ';', "d", true, false);
      Cns.FiveColumnWrite(2, "a", 2, '.', "b", 2, ':', "c", 2, ';', "d", 2, '!', "e", true, false);
      Cns.WriteMargin(3, true, false);
      Cns.WriteOneColumn("x", 3, '_', true, false);
      Cns.WriteNewLine();
      // maxColumns is past the last valid index, so this call prints an error and a double rule
      // instead of setting a column.
      Cns.SetColumn(Cns.maxColumns, 3, ' ');

      Assert.Equal(Lines(">a..b", ">a..b  c", ">a..b  c--d", ">a..b  c--d++e",
        "  a.b", "  a.b:c", "  a.b:c;d", "  a.b:c;d!e", "   x__",
        Cns.errStr + "Cannot set a column with an index of 12.", Cns.doubleLine()), Printed);
    }

    [Fact]
    public void BannerProgressAndHelpAreLaidOutToTheLineLength()
    {
      Cns.CmdLnHelp = new[] { "usage: tool" };
      Cns.ShowBanner("Tool", "v1", true, false);
      Cns.ReportProcessProgress("item", "done");
      Cns.ReportProcessProgress(new string('x', 80), "done");
      Cns.ShowCmdLineHelp();

      string[] banner = Cns.BannerString("Tool", "v1").Split(new[] { Cns.newLn }, StringSplitOptions.None);
      string runBy = banner[2].Trim();
      // The banner's first line puts the title on the left and the version on the right, together
      // filling the 80-character line.
      Assert.Equal("Tool" + "v1".PadLeft(76), banner[1]);
      Assert.StartsWith("Run by " + Environment.UserName + " on ", runBy);
      // The run-by line is left-padded to centre it, so its length is half of 80 plus its text.
      Assert.Equal((80 + runBy.Length) / 2, banner[2].Length);
      // The label is padded with dots so the progress line reaches 80 characters. A label longer
      // than the line has done appended directly.
      Assert.Equal(Cns.newLn + Cns.BannerString("Tool", "v1") +
        Lines("  --  item" + "done".PadLeft(70, '.'), "  --  " + new string('x', 80) + "done", "usage: tool", Cns.doubleLine() + Cns.newLn), Printed);
    }

    [Fact]
    public void ErrorReportsAreRuledByTheirFlags()
    {
      // The flags choose a single or double rule before and after the text independently.
      Cns.WriteError("first", Cns.SINGLE_LINE_BEFORE_FLAG | Cns.DOUBLE_LINE_AFTER_FLAG);
      Cns.WriteError("second", Cns.DOUBLE_LINE_BEFORE_FLAG | Cns.SINGLE_LINE_AFTER_FLAG);
      // ReportError and ReportException end with a double rule. The Problem variants write the
      // same text without one. The exception forms add an indented Reason line.
      Cns.ReportError("error");
      Cns.ReportProblem("problem");
      Cns.ReportException("exception;", "reason");
      Cns.ReportProblemException("problem exception;", "reason");

      Assert.Equal(Lines(Cns.singleLine(), "first", Cns.doubleLine(), Cns.doubleLine(), "second", Cns.singleLine(),
        "  ERROR: error", Cns.doubleLine(), "  ERROR: problem",
        "  ERROR: exception;\r\n    Reason: reason", Cns.doubleLine(),
        "  ERROR: problem exception;\r\n    Reason: reason"), Printed);
    }

    [Fact]
    public void CommandLineErrorsFollowTheirHelpStyle()
    {
      Cns.CmdLnHelp = new[] { "usage: tool" };
      // Only ErrMsgPlusBottomLine and the two help styles add anything after the error line.
      // ShowCmdLnHelpText prints a HELP heading and the CmdLnHelp lines.
      Cns.ReportCmdLnError("only.", Cns.CmdLnHelpOption.ErrorMessageOnly);
      Cns.ReportCmdLnError("ruled.", Cns.CmdLnHelpOption.ErrMsgPlusBottomLine);
      Cns.ReportCmdLnError("how.", Cns.CmdLnHelpOption.ShowHowToGetHelp);
      Cns.ReportCmdLnError("help.", Cns.CmdLnHelpOption.ShowCmdLnHelpText);

      Assert.Equal(Lines(Cns.cmdLnErrStr + "only.", Cns.cmdLnErrStr + "ruled.", Cns.doubleLine(),
        Cns.cmdLnErrStr + "how.", Cns.singleLine(), Cns.getHelpStr, Cns.doubleLine(),
        Cns.cmdLnErrStr + "help.", Cns.doubleLine(), "HELP:", "usage: tool", Cns.doubleLine() + Cns.newLn), Printed);
    }

    [Fact]
    public void FileReportsNameTheCurrentFileAndLine()
    {
      Cns.CurFile = "app.cfg";
      Cns.CurLine = 3;
      // nextLine moves CurLine from 3 to 4, which is the line every report below names.
      Cns.nextLine();
      Cns.ReportFileWarning("odd value", true, false);
      Cns.ReportFileError("bad value");
      Cns.ReportFileMsg("Note", true, false);

      // A warning indents its location with three spaces. An error indents it with two and ends
      // with a double rule. ReportFileMsg puts the location on the same line as the text.
      Assert.Equal(Lines("  File Warning: odd value", "   (on line 4 of 'app.cfg').",
        "  File ERROR: bad value", "  (on line 4 of 'app.cfg').", Cns.doubleLine(),
        "Note on line 4 of 'app.cfg'."), Printed);
    }

    [Fact]
    public void TheLogFileGetsItsFolderAndTheOutputMeantForIt()
    {
      string logFolder = Path.Combine(folder, "logs", "today");
      string logFile = Path.Combine(logFolder, "run.log");

      // OpenLogFile creates the nested folder, since logs/today does not exist yet.
      Assert.True(Cns.OpenLogFile(logFolder, "run.log"));
      Cns.Report("both");
      Cns.WriteLine("console only", true, false);
      Cns.WriteLine("log only", false, true);
      Cns.FlushLog();
      // ReadShared is needed because the log is still open here.
      Assert.Equal(Lines("  both", "log only"), ReadShared(logFile));
      Cns.CloseLogFile();
      // Once the log is closed, reports go to the console only.
      Cns.Report("after closing");
      Assert.True(Cns.OpenLogFile(logFolder, "second.log"));
      Cns.ReportError("logged error");
      // CloseCns also closes the log that is still open.
      Cns.CloseCns();

      Assert.False(Cns.logFileIsOpen);
      Assert.Equal(Lines("  both", "console only", "  after closing", "  ERROR: logged error", Cns.doubleLine()), Printed);
      Assert.Equal(Lines("  ERROR: logged error", Cns.doubleLine()), File.ReadAllText(Path.Combine(logFolder, "second.log")));
    }

    [Fact]
    public void TimingReportsShowStartsEndsAndElapsedTime()
    {
      Cns.OpenLogFile(folder, "time.log");
      Cns.ReportProgramStartTime(-3, true, false);
      Cns.ReportOperationStart("copy", true, false);
      Cns.LogOperationStart("logged start");
      Cns.ReportOperationEnd("copied", true, false);
      Cns.ReportTotalElapsedTime(true, false);
      Cns.CloseLogFile();

      // Only the start of the line is checked, since the time differs on every run.
      Assert.Matches("^Program started at: \\d\\d:\\d\\d:\\d\\d", Printed);
      // The operation ends at once, so its elapsed time and the total both print as 0 seconds.
      Assert.EndsWith(Lines("        ...starting copy  operation...", "  copied", "          (0 seconds)",
        "  Total elapsed time: 0 seconds"), Printed);
      // Of all these calls, only LogOperationStart reaches the log.
      Assert.Equal(Lines("  logged start"), File.ReadAllText(Path.Combine(folder, "time.log")));
    }

    /// <summary>
    /// Each row takes a number of seconds: 3723 splits into 1 hour, 2 minutes and 3 seconds, and
    /// 245 into 4 minutes and 5 seconds. Units below the largest are padded to two digits.
    /// </summary>
    [Theory]
    [InlineData(3723, "1 hours, 02 minutes, 03 seconds")]
    [InlineData(245, "4 minutes, 05 seconds")]
    [InlineData(7, "7 seconds")]
    public void TimeSpansShowOnlyTheirLargestUnitsDown(int seconds, string expected)
    {
      Assert.Equal(expected, Cns.formatTimeSpan(TimeSpan.FromSeconds(seconds)));
    }

    [Fact]
    public void WaitingHoldsConsoleLinesButStillWritesTheLog()
    {
      Cns.OpenLogFile(folder, "wait.log");
      // While waiting, console reports are held back but still written to the log.
      Cns.StartWaitingForOperation("Copying");
      Cns.Report("held back");
      Cns.StopWaitingOperationSucceeded("Copied.");
      Cns.StartWaitingForOperation("Zipping");
      // A null message falls back to naming the operation in an error line.
      Cns.StopWaitingOperationFailed(null);
      Cns.CloseLogFile();

      // Neither stop call leaves the waiting state set.
      Assert.False(Cns.waiting);
      Assert.DoesNotContain("held back", Printed);
      Assert.Contains("  Copied.", Printed);
      Assert.Contains("  ERROR: Operation 'Zipping' failed!", Printed);
      string log = File.ReadAllText(Path.Combine(folder, "wait.log"));
      Assert.Contains("Copying", log);
      Assert.Contains("  held back", log);
      Assert.Contains("  Copied.", log);
    }
  }
}
