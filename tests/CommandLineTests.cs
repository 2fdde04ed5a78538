/*
 * Checks how CommandLine parses argument arrays. Each test defines flag and simple arguments with
 * handler delegates, passes an array to ParseArgs, then checks what the handlers captured and what
 * reached the captured console. The handlers keep the definition objects they receive, so the
 * assertions read argContent and presentInCmdLn after the parse. In the failure cases ParseArgs
 * returns false and prints an error that starts with Cns.cmdLnErrStr. The CmdLnHelpOption given to
 * the constructor decides what follows that error.
 */
using System.Collections.Generic;
using Xunit;

namespace ConsLib.Tests
{
  public class CommandLineTests : CnsTestBase
  {
    [Fact]
    public void ParseArgsHandsEachHandlerItsFilledDefinition()
    {
      CommandLineFlagArg dirFlag = null;
      CommandLineArg source = null, target = null;
      // In every test the first two constructor numbers match the flag and simple definitions that
      // follow: here one flag and two simple arguments.
      CommandLine commandLine = new CommandLine(1, 2, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("dir", "Output folder", true, false, true, true, flag => { dirFlag = flag; return true; });
      commandLine.DefineSimpleArg(true, true, 1, "Source", argument => { source = argument; return true; });
      commandLine.DefineSimpleArg(false, true, 2, "Target", argument => { target = argument; return true; });
      // The flag sits between the simple words and is written in upper case. The simple words
      // still bind to Source and Target by their order numbers 1 and 2.
      string[] args = { "from", "/DIR:out", "to" };

      Assert.True(commandLine.ParseArgs(ref args));
      Assert.True(dirFlag.presentInCmdLn);
      Assert.Equal("out", dirFlag.argContent);
      Assert.Equal("from", source.argContent);
      Assert.Equal("to", target.argContent);
      // A successful parse writes nothing to the console.
      Assert.Equal("", Printed);
    }

    /// <summary>
    /// Each row is a complete argument array. The last row splits the flag and its content into two
    /// words, and every form must yield 100.
    /// </summary>
    [Theory]
    [InlineData("/x:100")]
    [InlineData("/x=100")]
    [InlineData("/x 100")]
    [InlineData("/x", "100")]
    public void FlagContentFollowsAColonAnEqualSignOrASpaceOrIsTheNextWord(params string[] args)
    {
      string content = null;
      CommandLine commandLine = new CommandLine(1, 0, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("x", "Value", false, false, true, true, flag => { content = flag.argContent; return true; });

      Assert.True(commandLine.ParseArgs(ref args));
      Assert.Equal("100", content);
    }

    [Fact]
    public void FlagsMatchWhateverTheCaseUnlessDefinedCaseSensitive()
    {
      CommandLine commandLine = new CommandLine(2, 0, Cns.CmdLnHelpOption.ErrorMessageOnly);
      // Quiet, defined with all four options false, matches /qUIET. Mode is defined with the
      // second option true and then accepts only its exact case.
      commandLine.DefineFlagArg("Quiet", "Quiet output", false, false, false, false, null);
      commandLine.DefineFlagArg("Mode", "Mode", false, true, true, false, null);
      string[] matching = { "/qUIET", "/Mode:a" };
      string[] wrongCase = { "/mode:a" };

      Assert.True(commandLine.ParseArgs(ref matching));
      // The same CommandLine is parsed a second time, and only this parse fails.
      Assert.False(commandLine.ParseArgs(ref wrongCase));
      Assert.Contains("Unrecognized flag argument: '/mode:a'.", Printed);
    }

    [Fact]
    public void OrderedSimpleArgumentsMatchByPositionAndUnorderedOnesAnywhere()
    {
      List<string> seen = new List<string>();
      CommandLine commandLine = new CommandLine(0, 2, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineSimpleArg(true, true, 1, "First", argument => { seen.Add("First=" + argument.argContent); return true; });
      // Extra is unordered and its second option is false, so it is not limited to one. Its
      // handler runs once for b and once for c, in array order.
      commandLine.DefineSimpleArg(false, false, 0, "Extra", argument => { seen.Add("Extra=" + argument.argContent); return true; });
      string[] args = { "a", "b", "c" };

      Assert.True(commandLine.ParseArgs(ref args));
      Assert.Equal(new[] { "First=a", "Extra=b", "Extra=c" }, seen);
    }

    /// <summary>
    /// Each row gives the expected message, then the arguments: an undefined flag, /x without its
    /// required content, /x twice, two Name words where only one is allowed, and two handlers that
    /// return false.
    /// </summary>
    [Theory]
    [InlineData("Unrecognized flag argument: '/y'.", "/y")]
    [InlineData("Could not find the content associated with the '/x' argument.", "/x")]
    [InlineData("More than one '/x' flag argument present (only one allowed).", "/x:1", "/x:2")]
    [InlineData("More than one 'Name' argument present (only one allowed).", "a", "b")]
    [InlineData("Handler failed for the /fail (no content).", "/fail")]
    [InlineData("Handler failed for the command-line argument: 'bad'.", "bad")]
    public void ParseErrorsAreReportedAndFailTheParse(string message, params string[] args)
    {
      CommandLine commandLine = new CommandLine(2, 1, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("x", "Value", false, false, true, true, null);
      commandLine.DefineFlagArg("fail", "Failing flag", false, false, false, false, flag => false);
      // Name fails only on the word bad, so the last row's error comes from this handler.
      commandLine.DefineSimpleArg(false, true, 0, "Name", argument => argument.argContent != "bad");

      Assert.False(commandLine.ParseArgs(ref args));
      // ErrorMessageOnly adds no rule or help text, so the printed output must be exactly one
      // line.
      Assert.Equal(Lines(Cns.cmdLnErrStr + message), Printed);
    }

    [Fact]
    public void MissingAndUndefinedArgumentsAreReportedInTheChosenStyle()
    {
      // With ShowHowToGetHelp the error is followed by a single rule, the get-help text and a
      // double rule.
      CommandLine commandLine = new CommandLine(1, 1, Cns.CmdLnHelpOption.ShowHowToGetHelp);
      commandLine.DefineFlagArg("dir", "Output folder", true, false, true, true, null);
      commandLine.DefineSimpleArg(true, true, 1, "Source", null);
      string[] none = { };
      string[] tooMany = { "/dir:out", "a", "b" };

      // An empty array leaves both the required /dir flag and the ordered Source missing. Both are
      // named in one message with their count.
      Assert.False(commandLine.ParseArgs(ref none));
      Assert.Equal(Lines(Cns.cmdLnErrStr + "The following 2 required arguments were missing:\r\n    Flag argument /dir, Source simple argument",
        Cns.singleLine(), Cns.getHelpStr, Cns.doubleLine()), Printed);
      // There is no simple definition left for the third word, so b cannot be identified.
      Assert.False(commandLine.ParseArgs(ref tooMany));
      Assert.Contains(Cns.cmdLnErrStr + "Could not identify this argument: 'b'.", Printed);
    }

    [Fact]
    public void HelpFlagsShowTheHelpTextAndStopTheRun()
    {
      // No help flag is defined, yet both /? and the upper-case -HELP print Cns.CmdLnHelp and a
      // double rule. ParseArgs then returns false so the caller stops.
      Cns.CmdLnHelp = new[] { "usage: tool <source>" };
      CommandLine commandLine = new CommandLine(1, 0, Cns.CmdLnHelpOption.ErrorMessageOnly);
      commandLine.DefineFlagArg("x", "Value", false, false, true, true, null);
      string[] question = { "/?" };
      string[] help = { "-HELP" };

      Assert.False(commandLine.ParseArgs(ref question));
      Assert.False(commandLine.ParseArgs(ref help));
      string shown = Lines("usage: tool <source>", Cns.doubleLine() + Cns.newLn);
      Assert.Equal(shown + shown, Printed);
    }
  }
}
