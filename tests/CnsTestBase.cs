using System;
using System.IO;
using Xunit;

// Cns is static and writes to Console, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConsLib.Tests
{
  // Each test captures the console, works in its own temp folder and puts back
  // the Cns settings that the tests change.
  public abstract class CnsTestBase : IDisposable
  {
    protected readonly string folder;
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter originalOutput = Console.Out;

    protected CnsTestBase()
    {
      folder = Path.Combine(Path.GetTempPath(), "ConsLibTests", Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      Console.SetOut(output);
      Cns.InitializeCns();
      // The indent is computed only once an indent setting is made.
      Cns.SetIndentSettings(2, 2, 0, 0, 32);
    }

    protected string Printed
    {
      get { return output.ToString(); }
    }

    protected static string Lines(params string[] lines)
    {
      return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    protected string WriteFile(string name, string text)
    {
      string path = Path.Combine(folder, name);
      File.WriteAllText(path, text);
      return path;
    }

    // The log stays open for writing while it is read.
    protected static string ReadShared(string path)
    {
      using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
      {
        return reader.ReadToEnd();
      }
    }

    public void Dispose()
    {
      Cns.CloseCns();
      Cns.config = null;
      Cns.cmdLn = null;
      Cns.CmdLnHelp = null;
      Cns.LineLength = 80;
      Cns.SetIndentSettings(2, 2, 0, 0, 32);
      Cns.SetColumnMargin(2, ' ');
      Console.SetOut(originalOutput);
      Directory.Delete(folder, true);
    }
  }
}
