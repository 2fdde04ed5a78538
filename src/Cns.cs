/*************************************************************************\
 *                                                                       *
 *   Cns: Main static Console - Configuration - Status class.            *
 *   This class is used as a namespace.  It contains static  fields      *
 *   and functions that are used across various components in this        *
 *   library.                                                            *
 *                                                                       *
 *   These static functions and variables are the framework that will    *
 *   ssupport unifrom output and error handling for the program.         *
 *                                                                       *
\*************************************************************************/

using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace ConsLib
{
  public static class Cns
  {
  /*DOC-START-----------------------------------------------------------------
  /Class:  Cns

  The Cns class provides functions, constants, private variables, and properties
  that are to be used across the program in the various classes. There is a
  conscious effort to make all of the output for the program to go through
  these functions in order to control both the appearance of information to
  the console and also its placement inside of the indentation scheme.

  The class provides static variables, properties, and methods for:
    - using the console as the output for messages.
    - using a consistent indentation level scheme across multiple calls
      to output functions.
    - automating the "line end" behavior of procedures from other classes
      in this summary.
    - providing for output of Exception-handling messages, as well as 
      warnings and errors.
    - performing common operations, such as copy-file-if-newer.

  DOC-END-------------------------------------------------------------------*/

    // private fields
    private static StreamWriter log = null;
    private static string logName;
    private static string logPath;

    // These values set the default left-margin indent, a standard indentation
    // level of two spaces, the current indent level (0...32), a min-level of 0,
    // and a max level of 32.
    private static int margin   = 2;
    private static int levSize  = 2;
    private static int curLevel = 0;
    private static int minLevel = 0;
    private static int maxLevel = 32;
    private static int curIndent = 0;   // this field is computed from the other fields.

    // These are positioning fields used to control where output for any one
    // argument value should start and how that output should be justified.
    private static int lineLen       = 80;
    private static int colMargin     = 2;
    private static char colMarChar   = ' ';
    private static int[] colWidth    = new int[Cns.maxColumns];
    private static char[] colChar    = new char[Cns.maxColumns];
    private static DateTime startTime = DateTime.MinValue;
    private static DateTime procStart = DateTime.MinValue;
    private static int standardTimeout = defaultTimeout;

    // public static variables shared by all programs in which Cns is used.
    public static string[] cmdLnHelp = null;
    public static ConfigFile config  = null;
    public static CommandLine cmdLn  = null;

    public static bool logFileIsOpen = false;

    public static bool waiting = false;
    public static bool piped   = false;

#if DEBUG
    public static string defaultConfigName = "configDEBUG.xml";
#else
    public static string defaultConfigName = "config.xml";
#endif
    public static string userHomeFolder = "%HOMEDRIVE%%HOMEPATH%\\";

    // public field documentation string values
    public const int maxColumns = 12;
    public const int defaultTimeout = 300;

    // Result values for file operations...
    public const int errorValue  = -2;
    public const int emptyValue  = -1;
    public const int noActValue  = 0;
    public const int createValue = 1;
    public const int updateValue = 2;

    // Flags for lines written before and after an error message...
    public const int SINGLE_LINE_BEFORE_FLAG = 1;
    public const int DOUBLE_LINE_BEFORE_FLAG = 2;
    public const int LINE_BEFORE_MASK        = 3;
    public const int SINGLE_LINE_AFTER_FLAG  = 4;
    public const int DOUBLE_LINE_AFTER_FLAG  = 8;
    public const int LINE_AFTER_MASK         = 12;

    public static string backslash            = "\\";

    // Unified terminology for Date-Time items...
    public  static string fullDateFormat      = "dddd, d MMM yyyy' at 'h:mm tt";
    public  static string fileDateFormat      = "_yyyy-MM-dd";
    public  static string hourStr             = " hours, ";
    public  static string minuteStr           = " minutes, ";
    public  static string secondStr           = " seconds";

    // Unified terminology for error and warning display...
    public  static string errStr              = "  ERROR: ";
    public  static string warnStr             = "  WARNING: ";
    public  static string fileWarningStr      = "  File Warning: ";
    public  static string fileErrStr          = "  File ERROR: ";

    // Unified terminology + format for sub-step messages...
    public  static string procPrefix          = "--  ";

    // Boilerplate to use for any command-line parse/syntax error...
    public  static string cmdLnErrStr         = "  Command-Line ERROR: ";
    public  static string ReasonStr           = "\r\n    Reason: ";
    public  static string getHelpStr          = "    (to get command-line help, run the program with the -? flag)";

    // Miscellaneaous boilerplate...
    public  static string emptyStr            = "";
    public  static string newLn               = "\r\n";
    public  static string[] signal            = { "|", "/", "-", "\\" };
    public  static string ArgTitleStr         =
      "  Command-Line Arguments" + newLn +
      "  ----------------------";

    public  static string ArgSyntaxHelpTxt    =
      "  Command-line flag arguments that are followed by a value may be separated" + newLn +
      "  from that value by a colon (for example, /x:100 ), or an equal sign ( /x=100 )," + newLn +
      "  or a space character, with the flag and its content in quotes ( \"/x 100\" )," + newLn +
      "  or the value may appear as the next argument after the flag ( /x 100 )." + newLn;

    public  static string ArgNotCaseSensStr   =
      "  Command-line arguments and values are NOT case-sensitive in this program." + newLn;

    private static int cursorLeft, cursorTop;
    private static string opName;

    // Variables for every class/file parser to use in reporting file, line#
    private static string curFileName;
    private static int    curLineNum;

    // This is used for wait animation....
    private static System.Threading.Timer waitTimer;
    private static int rotation;


    // properties that are referenced across the program...
    public static StreamWriter Log
    {
      get { return log; }
    }
    public static string[] CmdLnHelp
    {
      get { return cmdLnHelp;  }
      set { cmdLnHelp = value; }
    }
    public static int IndentLevel
    {
      get { return curLevel;  }
      set { curLevel = value; setIndent(); }
    }
    public static int LeftMargin
    {
      get { return margin;  }
      set { margin = value; setIndent(); }
    }
    public static int ColumnMargin
    {
      get { return colMargin; }
      set { colMargin = value; }
    }
    public static char ColumnMarginCharacter
    {
      get { return colMarChar; }
      set { colMarChar = value; }
    }
    public static int IndentLevelSize
    {
      get { return levSize; }
      set { levSize = value; setIndent(); }
    }
    public static int MinIndentLevel
    {
      get { return minLevel; }
      set 
      { 
        minLevel = value < 0 ? 0
                              : value > maxLevel ? maxLevel
                                                 : value;
        setIndent(); 
      }
    }
    public static int MaxIndentLevel
    {
      get { return maxLevel; }
      set 
      { maxLevel = value > 32 ? 32
                              : value < minLevel ? minLevel
                                                 : value;
        setIndent(); 
      }
    }
    public static int LineLength
    {
      get { return lineLen; }
      set { lineLen = value < 10  ? 10
                                  : value > 510 ? 510
                                                : value;
      }
    }
    public static int StandardTimeout
    {
      get { return standardTimeout; }
      set { standardTimeout = value < 0 || value > 100000  ? 0
                                               : value;
      }
    }
    public static string CurFile
    {
      get { return curFileName; }
      set { curFileName = value; }
    }
    public static int CurLine
    {
      get { return curLineNum; }
      set { curLineNum = value; }
    }

    // functions...

    public static void InitializeCns()
    {
      // Check to see if Console output is being piped, so we can adjust what
      // kind of status messages we give the user...

      startTime = DateTime.Now;

      for (int i = 0; i < maxColumns; i++)
      {
        colWidth[i] = 12;
        colChar[i] = ' ';
      }

      try
      {
        Cns.cursorLeft = Console.CursorLeft;
        Cns.cursorTop = Console.CursorTop;
        Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
      }
      catch (System.IO.IOException)
      {
        Cns.piped = true;
      }
    }

    public static void CloseCns()
    {
      if (Cns.waiting)
      {
        Cns.StopWaitingOperationSucceeded(null);
      }

      if (Cns.logFileIsOpen)
      {
        CloseLogFile();
      }
    }


    public static bool LoadConfigFile(string configFileSpec, bool addToPreviousFile)
    {
      if (Cns.config == null)
      {
        Cns.config = new ConfigFile();
      }
      else
      {
        if (addToPreviousFile == false) { Cns.config.Clear(); }
      }

      return Cns.config.LoadConfigFile(configFileSpec, Environment.CurrentDirectory, Cns.cmdLn);
    }

    public static void SetIndentSettings(int marginSize, int levelSize, int cur, int min, int max)
    {
      levSize = levelSize;
      margin  = marginSize;
      curLevel = cur;
      minLevel = min;
      maxLevel = max;
      setIndent();
    }

    public static void IncrementIndent()
    {
      curLevel++;
      setIndent();
    }

    public static void DecrementIndent()
    {
      curLevel--;
      setIndent();
    }

    public static void SetColumnMargin(int leftMarginWidth, char marginFillChar)
    {
      Cns.colMargin = leftMarginWidth;
      Cns.colMarChar = marginFillChar;
    }

    public static void SetColumn(int columnIndex, int columnWidth, char rightFillChar)
    {
      if (columnIndex >= 0 && columnIndex < maxColumns)
      {
        Cns.colWidth[columnIndex] = columnWidth;
        Cns.colChar[columnIndex] = rightFillChar;
      }
      else
      {
        ReportError("Cannot set a column with an index of " + columnIndex.ToString() + ".");
      }
    }


    public static bool OpenLogFile(string logFilePath, string logFileName)
    {
      if (Cns.logFileIsOpen && Cns.log != null)
      {
        return true;
      }
      else
      {
        Cns.logFileIsOpen = false;

        logName = logFileName;
        logPath = logFilePath.EndsWith("\\") == true ? logFilePath : logFilePath + "\\";

        if (!System.IO.Directory.Exists(logPath))
        { try { System.IO.Directory.CreateDirectory(logPath); }
          catch (Exception e)
          {
            ReportException("Could not create the log-file folder: '" + logPath + "';", e.Message);
            return false;
          }
        }

        try { Cns.log = new StreamWriter(logPath + logName); }
        catch (Exception e)
        {
          ReportException("Could not create the log-file: '" + logName + "';", e.Message);
          Cns.log = null;
          return false;
        }

        Cns.logFileIsOpen = true;
        return true;
      }
    }

    public static void CloseLogFile()
    {
      if (Cns.log != null)
      {
        Cns.log.Flush();
        Cns.log.Close();
        Cns.log.Dispose();
        Cns.log = null;
        Cns.logFileIsOpen = false;
      }
    }

    public static void FlushLog()
    {
      if (Cns.logFileIsOpen)
      {
        Cns.log.Flush();
      }
    }


    public static void WriteLine(string line)
    {
      if (!Cns.waiting)
      {
        Console.WriteLine(line);
      }

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(line);
      }
    }

    public static void WriteLine(string line, bool toConsole, bool toLog)
    {
      if (toConsole && !Cns.waiting)
      {
        Console.WriteLine(line);
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(line);
      }
    }

    public static void WriteNewLine()
    {
      if (!Cns.waiting)
      {
        Console.WriteLine();
      }

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine();
      }
    }

    public static void WriteNewLine(bool toConsole, bool toLog)
    {
      if (toConsole && !Cns.waiting)
      {
        Console.WriteLine();
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.WriteLine();
      }
    }

    public static void WriteSingleLine()
    {
      if (!Cns.waiting)
      {
        Console.WriteLine(Cns.singleLine());
      }

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(Cns.singleLine());
      }
    }

    public static void WriteSingleLine(bool toConsole, bool toLog)
    {
      if (toConsole && !Cns.waiting)
      {
        Console.WriteLine(Cns.singleLine());
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(Cns.singleLine());
      }
    }

    public static void WriteDoubleLine()
    {
      if (!Cns.waiting)
      {
        Console.WriteLine(Cns.doubleLine());
      }

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(Cns.doubleLine());
      }
    }

    public static void WriteDoubleLine(bool toConsole, bool toLog)
    {
      if (toConsole && !Cns.waiting)
      {
        Console.WriteLine(Cns.doubleLine());
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(Cns.doubleLine());
      }
    }

    // flags = bit 0 set: before with single line,
    //         bit 1 set: before with double line,
    //         bit 2 set: after with single line, and
    //         bit 3 set: after with double line.
    public static void WriteError(string errorMsg, int flags)
    {
      if (Cns.waiting)
      {
        stopWaitingOperationFailed();
      }

      if ((flags & Cns.LINE_BEFORE_MASK) > 0)
      {
        Console.WriteLine((flags & Cns.SINGLE_LINE_BEFORE_FLAG) > 0 ? Cns.singleLine() : Cns.doubleLine());
      }
      Console.WriteLine(errorMsg);

      if ((flags & Cns.LINE_AFTER_MASK) > 0)
      {
        Console.WriteLine((flags & Cns.SINGLE_LINE_AFTER_FLAG) > 0 ? Cns.singleLine() : Cns.doubleLine());
      }

      if (Cns.logFileIsOpen)
      {
        if ((flags & Cns.LINE_BEFORE_MASK) > 0)
        {
          Cns.log.WriteLine((flags & Cns.SINGLE_LINE_BEFORE_FLAG) > 0 ? Cns.singleLine() : Cns.doubleLine());
        }
        Cns.log.WriteLine(errorMsg);

        if ((flags & Cns.LINE_AFTER_MASK) > 0)
        {
          Cns.log.WriteLine((flags & Cns.SINGLE_LINE_AFTER_FLAG) > 0 ? Cns.singleLine() : Cns.doubleLine());
        }
        Cns.log.Flush();
      }
    }



    public static void Report(string msg)
    {
      string workStr = Cns.emptyStr.PadRight(Cns.curIndent) + msg;

      if (!Cns.waiting)
      {
        Console.WriteLine(workStr);
      }

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(workStr);
      }
    }

    public static void ReportSelectively(string msg, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent) + msg, toConsole, toLog);
    }

    public static void ReportFileMsg(string Msg, bool toConsole, bool toLog)
    {
      if (Cns.waiting)
      {
        toConsole = false;
      }

      Cns.WriteLine(Msg + " on line " + Cns.curLineNum.ToString() + " of '" + Cns.curFileName + "'.", toConsole, toLog);
    }

    public static void ReportProgramStartTime(int indent, bool toConsole, bool toLog)
    {
      if (indent < 0)
      {
        indent = 0;
      }
      else if (indent > 60)
      {
        indent = 60;
      }

      if (Cns.startTime == DateTime.MinValue)
      {
        Cns.startTime = DateTime.Now;
      }

      Cns.WriteLine(Cns.emptyStr.PadRight(indent) + "Program started at: " +
        Cns.startTime.ToString("hh:mm:ss tt"), toConsole, toLog);
    }

    public static void LogOperationStart(string msg)
    {
      Cns.procStart = DateTime.Now;

      if (msg != null && Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent) + msg);
      }
    }

    public static void ReportOperationStart(string operationName, bool toConsole, bool toLog)
    {
      Cns.procStart = DateTime.Now;
      Cns.opName = operationName;

      Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent + 6) + "...starting " + operationName + "  operation...", 
        toConsole, toLog);
    }

    public static void StartWaitingForOperation(string operationName)
    {
      Cns.procStart = DateTime.Now;
      Cns.opName = operationName;

      string workStr = Cns.emptyStr.PadRight(Cns.curIndent + 6) + operationName + "   ";

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(workStr);
      }

      Console.Write(workStr);

      if (!Cns.piped)
      {
        Cns.cursorLeft = Console.CursorLeft;
        Cns.cursorTop = Console.CursorTop;

        Cns.rotation = 0;
        Cns.waiting = true;

        Cns.waitTimer = new Timer(Wait, null, 0, 249);
      }
    }

    private static void Wait(Object nullObj)
    {
      if (!Cns.waiting)
      {
        if (Cns.waitTimer != null)
        {
          Cns.waitTimer.Dispose();
          Cns.waitTimer = null;
          // A tick queued before a stop method disposed the timer finds it gone and reports nothing.
          ReportOperationEnd(Cns.opName + " run completed.", true, true);
        }
      }
      else
      {
        Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
        Console.Write(Cns.signal[Cns.rotation]);
        if (Cns.rotation > 2) { Cns.rotation = 0; }
        else { Cns.rotation++; }
      }
    }

    public static void stopWaitingOperationFailed()
    {
      if (Cns.waitTimer != null)
      {
        Cns.waitTimer.Dispose();
        Cns.waitTimer = null;
        Cns.waiting = false;
        Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
        Console.WriteLine(" ");
      }
      Cns.Report(Cns.errStr + "Operation '" + Cns.opName + "' failed!");
    }

    public static void StopWaitingOperationFailed(string msg)
    {
      if (Cns.waitTimer != null)
      {
        Cns.waitTimer.Dispose();
        Cns.waitTimer = null;
        Cns.waiting = false;
        Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
        Console.WriteLine(" ");
      }
      if (msg == null)
      {
        msg = "Operation '" + Cns.opName + "' failed!";
      }
      ReportError(msg);
    }

    public static void StopWaitingOperationSucceeded(string msg)
    {
      if (Cns.waitTimer != null)
      {
        Cns.waitTimer.Dispose();
        Cns.waitTimer = null;
        Cns.waiting = false;
        Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
        Console.WriteLine(" ");
      }
      ReportOperationEnd(msg, true, true);
    }

    public static void ReportOperationEnd(string msg, bool toConsole, bool toLog)
    {
      if (msg != null)
      {
        Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent) + msg, toConsole, toLog);
      }
      Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent + 8) + "(" 
        + Cns.formatTimeSpan(DateTime.Now - Cns.procStart) + ")", toConsole, toLog);
      Cns.procStart = DateTime.Now;
    }

    public static void ReportTotalElapsedTime(bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent) + "Total elapsed time: " 
        + Cns.formatTimeSpan(DateTime.Now - Cns.startTime), toConsole, toLog);
      Cns.startTime = DateTime.Now;
    }

    public static bool waitForProcess(ProcessStartInfo procInfo, string procName, string runningMsg, int waitSeconds)
    {
      Cns.procStart = DateTime.Now;
      Cns.waiting = true;

      string workStr = Cns.emptyStr.PadRight(Cns.curIndent + 6);

      string msg = (runningMsg == null ? (workStr + "...starting " + procName + "...  ") : (workStr + runningMsg + "  "));

      Console.Write(msg);

      if (Cns.logFileIsOpen)
      {
        Cns.log.WriteLine(msg);
      }

      if (!Cns.piped)
      {
        Cns.cursorLeft = Console.CursorLeft;
        Cns.cursorTop  = Console.CursorTop;
      }

      Cns.rotation = 0;

      bool result = false;

      using (Process proc = Process.Start(procInfo))
      {
        if (procInfo.RedirectStandardOutput) { proc.BeginOutputReadLine(); }
        if (procInfo.RedirectStandardError) { proc.BeginErrorReadLine(); }
        if (Cns.piped)
        {
          // Need to use a different wait-loop idiom when output is
          // going through to another process and can't do interactive
          // screen writing...
          proc.WaitForExit();
        }
        else
        {
          for (int i = 0; i < waitSeconds; i++)
          {
            Console.Write(Cns.signal[0]);
            if (proc.WaitForExit(249)) break;

            Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
            Console.Write(Cns.signal[1]);
            if (proc.WaitForExit(249)) break;

            Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
            Console.Write(Cns.signal[2]);
            if (proc.WaitForExit(249)) break;

            Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
            Console.Write(Cns.signal[3]);
            if (proc.WaitForExit(249)) break;

            Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
          }

          Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop);
          Console.WriteLine(" ");
        }

        if (proc.HasExited && proc.ExitCode == 0)
        {
          result = true;
        }
        proc.Close();
      }
      Cns.waiting = false;
      if (!Cns.piped) { Console.SetCursorPosition(Cns.cursorLeft, Cns.cursorTop); }
      Console.WriteLine(" ");

      if (result)
      {
        Cns.WriteLine(workStr + "   (" + procName + " operation took: " + Cns.formatTimeSpan(DateTime.Now - Cns.procStart) + ")", true, true);
      }
      else
      {
        Cns.ReportError(procName + " run failed!");
      }

      Cns.procStart = DateTime.Now;

      return result;
    }

    public static void ReportProcessProgress(string item, string msg)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(Cns.curIndent) + Cns.procPrefix + item 
        + msg.PadLeft(Math.Max(0, Cns.lineLen - 4 - Cns.curIndent - item.Length), '.'), true, true);
    }

    public static void TwoColumnWrite(string col_A, string col_B, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(colMargin, colMarChar)
        + col_A.PadRight(colWidth[0], colChar[0]) + col_B, toConsole, toLog);
    }

    public static void TwoColumnWrite(int leftMargin, string col_A, int width_A, char AB, string col_B, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(leftMargin, ' ')
        + col_A.PadRight(width_A, AB) + col_B, toConsole, toLog);
    }

    public static void ThreeColumnWrite(string col_A, string col_B, string col_C, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(colMargin, colMarChar)
        + col_A.PadRight(colWidth[0], colChar[0])
        + col_B.PadRight(colWidth[1], colChar[1]) + col_C, toConsole, toLog);
    }

    public static void ThreeColumnWrite(int leftMargin, string col_A, int width_A, char AB,
      string col_B, int width_B, char BC, string col_C, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(leftMargin, ' ')
        + col_A.PadRight(width_A, AB)
        + col_B.PadRight(width_B, BC) + col_C, toConsole, toLog);
    }

    public static void FourColumnWrite(string col_A, string col_B, string col_C, string col_D, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(colMargin, colMarChar)
        + col_A.PadRight(colWidth[0], colChar[0])
        + col_B.PadRight(colWidth[1], colChar[1])
        + col_C.PadRight(colWidth[2], colChar[2]) + col_D, toConsole, toLog);
    }

    public static void FourColumnWrite(int leftMargin, string col_A, int width_A, char AB,
     string col_B, int width_B, char BC, string col_C, int width_C, char CD, string col_D, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(leftMargin, ' ')
        + col_A.PadRight(width_A, AB)
        + col_B.PadRight(width_B, BC)
        + col_C.PadRight(width_C, CD)
        + col_D, toConsole, toLog);
    }

    public static void FiveColumnWrite(string col_A, string col_B, string col_C, string col_D, string col_E,
      bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(colMargin, colMarChar)
        + col_A.PadRight(colWidth[0], colChar[0])
        + col_B.PadRight(colWidth[1], colChar[1])
        + col_C.PadRight(colWidth[2], colChar[2])
        + col_D.PadRight(colWidth[3], colChar[3])
        + col_E, toConsole, toLog);
    }

    public static void FiveColumnWrite(int leftMargin, string col_A, int width_A, char AB,
      string col_B, int width_B, char BC, string col_C, int width_C, char CD, string col_D, int width_D, char DE, 
      string col_E, bool toConsole, bool toLog)
    {
      Cns.WriteLine(Cns.emptyStr.PadRight(leftMargin, ' ')
        + col_A.PadRight(width_A, AB)
        + col_B.PadRight(width_B, BC)
        + col_C.PadRight(width_C, CD)
        + col_D.PadRight(width_D, DE)
        + col_E, toConsole, toLog);
    }

    public static void WriteMargin(int leftMargin, bool toConsole, bool toLog)
    {
      var workStr = Cns.emptyStr.PadRight(leftMargin, ' ');
      
      if (toConsole)
      {
        Console.Write(workStr);
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.Write(workStr);
      }
    }

    public static void WriteOneColumn(string content, int ColWidth, char fillChar, bool toConsole, bool toLog)
    {
      string work = content.PadRight(ColWidth, fillChar);

      if (toConsole)
      {
        Console.Write(work);
      }

      if (toLog && Cns.logFileIsOpen)
      {
        Cns.log.Write(work);
      }
    }

    public static void ReportError(string msg)
    {
      Cns.WriteError(Cns.errStr + msg, Cns.DOUBLE_LINE_AFTER_FLAG);
    }

    public static void ReportProblem(string msg)
    {
      Cns.WriteError(Cns.errStr + msg, 0);
    }

    // In the Command-Line-Error cases below, four styles of error are offered:
    // 0: only the text of the error, prefixed with the message
    //    ("  Command-Line ERROR: " + msg).
    // 1: the prefixed text, followed by a double line.
    // 2: the prefixed text, then a single line, and then the short
    //    "how to get help" message.
    // 3: the prefixed text, then the program help text.
    public enum CmdLnHelpOption { ErrorMessageOnly = 0, ErrMsgPlusBottomLine = 1, ShowHowToGetHelp = 2, ShowCmdLnHelpText = 3 };

    public static void ReportCmdLnError(string msg, CmdLnHelpOption helpForm)
    {
      if (Cns.waiting)
      {
        Cns.stopWaitingOperationFailed();
      }

      string finalMsg = Cns.cmdLnErrStr + msg;
      if (helpForm == CmdLnHelpOption.ErrorMessageOnly)
      {
        Cns.WriteLine(finalMsg, true, true);
      }
      else if (helpForm == CmdLnHelpOption.ErrMsgPlusBottomLine)
      {
        Cns.WriteError(finalMsg, Cns.DOUBLE_LINE_AFTER_FLAG);
      }
      else if (helpForm == CmdLnHelpOption.ShowHowToGetHelp)
      {
        Cns.WriteLine(finalMsg, true, true);
        Cns.WriteLine(Cns.singleLine(), true, false);
        Cns.WriteError(Cns.getHelpStr, Cns.DOUBLE_LINE_AFTER_FLAG);
      }
      else
      {
        Cns.WriteLine(finalMsg, true, true);
        Cns.WriteLine(Cns.doubleLine(), true, false);
        Cns.WriteLine("HELP:", true, false);
        Cns.ShowCmdLineHelp();
      }
    }

    public static void ReportException(string msg, string eMsg)
    {
      if (Cns.waiting)
      {
        Cns.stopWaitingOperationFailed();
      }

      Cns.WriteError(Cns.errStr + msg + Cns.ReasonStr + eMsg, Cns.DOUBLE_LINE_AFTER_FLAG);
    }

    public static void ReportProblemException(string msg, string eMsg)
    {
      if (Cns.waiting)
      {
        Cns.stopWaitingOperationFailed();
      }

      Cns.WriteError(Cns.errStr + msg + Cns.ReasonStr + eMsg, 0);
    }

    // Functions for tanking file-, line-number and reporting that, too...
    public static void nextLine()
    {
      curLineNum++;
    }

    public static void ReportFileWarning(string Msg, bool toConsole, bool toLog)
    {
      if (Cns.waiting)
      {
        toConsole = false;
      }

      Cns.WriteLine(Cns.fileWarningStr + Msg, toConsole, toLog);
      Cns.WriteLine("   (on line " + Cns.curLineNum.ToString() + " of '" + Cns.curFileName + "').", toConsole, toLog);
    }

    public static void ReportFileError(string Msg)
    {
      if (Cns.waiting)
      {
        Cns.stopWaitingOperationFailed();
      }

      Cns.WriteLine(Cns.fileErrStr + Msg);
      Cns.WriteError("  (on line " + Cns.curLineNum.ToString() + " of '" + Cns.curFileName + "').", Cns.DOUBLE_LINE_AFTER_FLAG);
    }

    public static void ShowBanner(string leftSide, string rightSide, bool onConsole, bool inLogFile)
    {
      string work = BannerString(leftSide, rightSide);

      if (onConsole)
      {
        Console.Write(Cns.newLn + work);
      }

      if (inLogFile && Cns.logFileIsOpen)
      {
        Cns.log.Write(work);
        Cns.log.Flush();
      }
    }

    public static string BannerString(string leftSide, string rightSide)
    {
      if (Cns.startTime == DateTime.MinValue)
      {
        Cns.startTime = DateTime.Now;
      }
      string secondLeft = "Run by " + Environment.UserName + " on " + Cns.startTime.ToString(Cns.fullDateFormat) + ".";

      StringBuilder sb = new StringBuilder();

      sb.Append(Cns.doubleLine());
      sb.Append(Cns.newLn);
      sb.Append(leftSide);
      sb.Append(rightSide.PadLeft(Cns.lineLen - leftSide.Length, ' '));
      sb.Append(Cns.newLn);
      sb.Append(secondLeft.PadLeft((Cns.lineLen + secondLeft.Length) / 2));
      sb.Append(Cns.newLn);
      sb.Append(Cns.singleLine());
      sb.Append(Cns.newLn);

      return sb.ToString();
    }

    public static void ShowCmdLineHelp()
    {
      if (Cns.cmdLnHelp != null && Cns.cmdLnHelp.Length > 0)
      {
        for (int i = 0; i < Cns.cmdLnHelp.Length; i++)
        {
          Console.WriteLine(Cns.cmdLnHelp[i]);
        }
        Console.WriteLine(Cns.doubleLine() + Cns.newLn);

        if (Cns.logFileIsOpen)
        {
          Cns.log.WriteLine(Cns.singleLine());
          for (int i = 0; i < Cns.cmdLnHelp.Length; i++)
          {
            Cns.log.WriteLine(Cns.cmdLnHelp[i]);
          }
          Cns.log.WriteLine(Cns.doubleLine() + Cns.newLn);
          Cns.log.Flush();
        }
      }
    }

    // An encapsulation of the actions that we do (almost) everywhere when
    // we copy a file to the destination folder: figure out what the names are for
    // both the source and destination files, and actually carry out the
    // copy operation.
    //
    // Returns 0 if no copy is done: the source file is not more than four
    // seconds newer than the destination file,
    // 1 if the file is copied because the destination file does not exist,
    // 2 if the file is copied because the the source file is newer than the destination file,
    // and -2 on error.
    public static int copyNewerFile(string srcFile, string destFolder)
    {
      int isNewer = Cns.createValue;

      string fName = Path.GetFileName(srcFile);

      // end the destination path with a trailing backslash.
      endPathWithBackslash(ref destFolder);
      string destFile = destFolder + fName;

      // obtain the last write date and local path from each file...
      if (File.Exists(destFile))
      {
        isNewer = IsSrcFileNewer(srcFile, destFile, fName);
      }

      string msg;
      if (isNewer > 0)
      {
        try { File.Copy(srcFile, destFile, true); }
        catch (Exception e)
        {
          ReportException(
            "Could not copy file '" + fName + "' to '" + destFolder + "';", e.Message);
          return Cns.errorValue;
        }
        msg = (isNewer == Cns.createValue ? "was added." : "was updated.");
      }
      else
      {
        msg = (isNewer == Cns.noActValue ? "(already up to date)." : "Error!");
      }

      Cns.TwoColumnWrite(8, fName, 60, '.', msg, true, true);

      return isNewer;
    }

    // Encapsulation of the functions to get the last-write date of a file.
    //
    // return -2 if a file date can't be obtained, 0 if the source file is
    // not more than four seconds newer, 1 if the destination file doesn't
    // exist, and 2 if the srcfile's date is newer than that
    // of the destination file's.
    public static int IsSrcFileNewer(string srcFile, string destFile, string fName)
    {
      int result = Cns.noActValue;

      if (File.Exists(destFile))
      {
        DateTime baseLine = new DateTime(1900, 1, 1);

        DateTime srcDate = File.GetLastWriteTime(srcFile);
        if (srcDate < baseLine)
        {
          ReportError("Couldn't get the date of source-file '" + fName + "'!");
          return Cns.errorValue;
        }

        DateTime destDate = File.GetLastWriteTime(destFile);
        if (destDate < baseLine)
        {
          ReportError("Couldn't get the date of destination file '" + fName + "'!");
          return Cns.errorValue;
        }

        if (srcDate > destDate)
        {
          TimeSpan diff = srcDate - destDate;
          if (diff.TotalSeconds > 4)
          {
            result = Cns.updateValue;
          }
        }
      }
      else
      {
        result = Cns.createValue;
      }

      return result;
    }

    // Tool for running offline utility programs.
    public static bool runProcess(string exeSpec, string arguments, 
      string workingDir, string procName, string runningMsg, 
      int timeoutSeconds, bool reportWait)
    {
      ProcessStartInfo procInfo = new ProcessStartInfo(exeSpec);

      procInfo.Arguments = arguments;
      procInfo.CreateNoWindow = true;
      procInfo.RedirectStandardOutput = true;
      procInfo.RedirectStandardError = true;
      procInfo.UseShellExecute = false;
      procInfo.WorkingDirectory = workingDir;

      if (reportWait)
      {
        return Cns.waitForProcess(procInfo, procName, runningMsg, timeoutSeconds);
      }

      // else...
      bool result = false;

      try
      {  using (Process proc = Process.Start(procInfo))
        {
          // Both streams drain while the tool runs, so a full pipe can't stall it past the timeout.
          Task<string> stdErrs = proc.StandardError.ReadToEndAsync();
          Task<string> stdOuts = proc.StandardOutput.ReadToEndAsync();

          proc.WaitForExit(timeoutSeconds * 1000);

          if (proc.HasExited)
          {
            if (proc.ExitCode == 0)
            {
              result = true;
            }
            else
            {
              string msg = Path.GetFileName(exeSpec) + " run failed!" 
                + newLn + "   (args: " + arguments + ")";
              if (stdOuts.Result.Length > 0)
              {
                msg = msg + newLn + "   " + stdOuts.Result;
              }
              if (stdErrs.Result.Length > 0)
              {
                msg = msg + newLn + "   " + stdErrs.Result;
              }

              Cns.WriteError(msg, 5);
            }
          }
          else
          {
            proc.Close();
            ReportError(Path.GetFileName(exeSpec) + " run timed out..." + newLn +
              "   (args: " + arguments + ")");              
          }
        }
      }
      catch (Exception e)
      {
        Cns.ReportException(procName + " run threw an exception..." + newLn +
          "      (arguments: " + arguments + ")", e.Message);
        return false;
      }

      return result;
    }

    public static bool EstablishFolder(string path, string description, 
      bool deleteFiles, bool deleteSubfolders)
    {
      if (Directory.Exists(path))
      {
        if (deleteFiles)
        {
          deleteAllFilesInFolder(path);
        }
        if (deleteSubfolders)
        {
          deleteAllSubfolders(path);
        }
      }
      else
      {
        try { Directory.CreateDirectory(path); }
        catch (Exception e)
        {
          ReportException("Could not create the " + description + " folder:" + Cns.newLn + path, e.Message);
          return false;
        }
      }

      return true;
    }

    public static bool deleteAllFilesInFolder(string folderPath)
    {
      int j = 0;
      string[] files = Directory.GetFiles(folderPath);
      try
      {
        for (j = 0; j < files.Length; j++)
        {
          File.Delete(files[j]);
        }
      }
      catch (Exception e)
      {
        ReportException("Could not delete file '" + Path.GetFileName(files[j]) +
          "'" + Cns.newLn + "   (folder: " + folderPath + ")", e.Message);
        return false;
      }

      return true;
    }

    public static bool emptyFolder(string folderPath, bool deleteSubFolders)
    {
      if (!deleteAllFilesInFolder(folderPath))        { return false; }
      if (deleteSubFolders && !deleteAllSubfolders(folderPath))  { return false; }
      return true;
    }

    public static bool deleteAllSubfolders(string folderPath)
    {
      string[] subFolders = Directory.GetDirectories(folderPath);
      foreach (string sf in subFolders)
      {
        if (!emptyAndDeleteFolder(sf)) { return false; }
      }
      return true;
    }

    public static bool emptyAndDeleteFolder(string folderPath)
    {
      if (!deleteAllFilesInFolder(folderPath))  { return false; }
      if (!deleteAllSubfolders(folderPath)) { return false; }
      try { Directory.Delete(folderPath); }
      catch (Exception e)
      {
        Cns.ReportException("Could not delete folder: " + folderPath, e.Message);
        return false;
      }
      return true;
    }


    public static string GetEmptyDatedFolder(string basePath, string baseFolderName, DateTime dt)
    {
      Cns.endPathWithBackslash(ref basePath);

      // Make sure the dated report format is clean & devoid of previous entries...
      basePath = basePath + baseFolderName + dt.ToString(Cns.fileDateFormat) + Cns.backslash;
      
      if (Directory.Exists(basePath))
      {
        Cns.emptyFolder(basePath, true);
      }
      else
      {
        try { Directory.CreateDirectory(basePath); }
        catch (Exception e)
        {
          ReportException("Could not create dated folder:" + newLn + "   " + basePath, e.Message);
          return null;
        }
      }
      return basePath;
    }


    public static string getXmlAttribute(XmlNode xn, string name)
    {
      XmlAttribute xa = xn.Attributes[name];
      if (xa != null)
      {
        name = xa.Value;
        if (name != null)
        {
          name = name.Trim();
          if (name.Length > 0)
          {
            return name;
          }
        }
      }
      return null;
    }

    public static string getPathEnvironmentVariable(string vName, string defVal)
    {
      string val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.Process);
      if (val == null)
      {
        val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.Machine);
        if (val == null)
        {
          val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.User);
          if (val == null)
          {
            return defVal;
          }
        }
      }

      return (val.EndsWith(Cns.backslash) == false ? val + Cns.backslash : val);
    }

    public static string getStringEnvironmentVariable(string vName, string defVal)
    {
      string val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.Process);
      if (val == null)
      {
        val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.Machine);
        if (val == null)
        {
          val = Environment.GetEnvironmentVariable(vName, EnvironmentVariableTarget.User);
          if (val == null)
          {
            return defVal;
          }
        }
      }

      return val;
    }

    public static void endPathWithBackslash(ref string path)
    {
      if (path.EndsWith(Cns.backslash) == false)
      {
        path = path + Cns.backslash;
      }
    }


    public static string formatTimeSpan(TimeSpan ts)
    {
      int tsh = ts.Hours;    // These are INT casts only...
      int tsm = ts.Minutes;  // not, "wrap to next level"
      int tss = ts.Seconds;  // functions.

      if (tsh > 0)
      {
        return tsh.ToString() + Cns.hourStr + tsm.ToString("00") 
          + Cns.minuteStr + tss.ToString("00") + Cns.secondStr;
      }

      if (tsm > 0)
      {
        return tsm.ToString() + Cns.minuteStr + tss.ToString("00") 
          + Cns.secondStr;
      }

      return tss.ToString() + Cns.secondStr;
    }


    public static string singleLine()
    {
      return emptyStr.PadRight(lineLen, '-');
    }

    public static string doubleLine()
    {
      return emptyStr.PadRight(lineLen, '=');
    }




    private static void setIndent()
    {
      if (curLevel < minLevel) { curLevel = minLevel; }
      else if (curLevel > maxLevel) { curLevel = maxLevel; }

      curIndent = margin + (curLevel * levSize);
    }


  }
}
