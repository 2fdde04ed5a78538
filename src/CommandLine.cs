using System.Text;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace ConsLib
   {
   /// <summary>
   /// CommandLineFlagArg class - Keeps track of flag args from a DOS-style
   /// command-line environment.
   /// </summary>
   public class CommandLineFlagArg
      {
      /// <summary>
      /// Represents one defined flag. flag holds the lower-cased form when caseSens is false, so
      /// lookups compare against the lower-cased input.
      /// </summary>
      public string  flag,                // must be filled-in; always a non- null string.
                     argDescription,      // always filled-in; an info string.
                     argContent;          // can be null if no argument or no contents.
      public bool    required,            // whether the flag must be present.
                     caseSens;            // whether or not case of the flag matters.
      public bool    hasContent,          // for usefulness in help msgs.
                     onlyOne,             // whether only one flag arg of this type is allowed.
                     presentInCmdLn,      // whether the flag arg was present.
                     presentInCfgFile;    // whether the flag argument appeared in the current config file.
      // Handler function if the flag is found...
      public delegate bool flagArgFunc( CommandLineFlagArg flagDef );   // function called on that flag.
      public flagArgFunc   handler;

      /// <summary>
      /// CommandLineFlagArg - Constructor...
      /// </summary>
      /// <param name="flagStr"> This string cannot contain spaces, and it must not
      ///  start with either a forward-slash or a dash (/ or -); those characters
      ///  are used to signal the start of a flag.</param>
      /// <param name="description"> This string should briefly describe the flag argument as
      ///  to how the command line is supposed to look when the flag is present; e.g.,
      ///  if this flag precedes a master-theme name you would describe the argument thus:
      ///  "Master Theme". 
      /// </param>
      /// <param name="isRequired"></param>
      /// <param name="caseSens"></param>
      /// <param name="mustHaveContent"></param>
      /// <param name="argHandler"> This callback is called if the flag appears in the command line,
      /// and usually performs some vitally important function. </param>
      public CommandLineFlagArg( string flagStr, string description, bool isRequired, bool isCaseSensitive, bool mustHaveContent, bool onlyOneAllowed, flagArgFunc argHandler )
         {
         presentInCmdLn   = false;
         presentInCfgFile = false;
         // ToLower with the current culture. The same call lower-cases input flags at parse time,
         // so both sides match.
         flag             = isCaseSensitive ? flagStr : flagStr.ToLower();
         argDescription   = description;
         required         = isRequired;
         caseSens         = isCaseSensitive;
         hasContent       = mustHaveContent;
         onlyOne          = onlyOneAllowed;
         handler          = argHandler;
         }// CommandLineFlagArg constructor
      }

   /// <summary>
   /// CommandLineArg - This class defines an argument as it is found on the command
   /// line; command lines, for the purposes of this tool, are separated into two kinds
   /// of arguments: flag arguments and simple arguments.  Flag arguments are separated
   /// from their content by a space, a colon or an equals sign.  Flag arguments are
   /// optional, and they can appear in any order.  Simple arguments must be in a
   /// specified order.
   /// </summary>
   public class CommandLineArg
      {
      /// <summary>
      /// Represents one simple, non-flag argument. It matches by position when ordered is set;
      /// otherwise it matches any position.
      /// </summary>
      public bool    presentInCmdLn,   // whether this arg was found on the command line.
                     required,         // whether this arg was required.
                     onlyOne,          // whether only one instance of this arg is allowed.
                     ordered,          // whether this is an ordered argument.
                     foundOnCmdLn;     // whether ordered arg was found on command line in the order set by this arg.
      public bool    presentInCfgFile; // whether the argument was present in the current config file.
      public int     order;            // if ordered is true, this is the zero-based order index.
      public string  argDescription,   // an informational string to describe what this is (for error messages).
                     argContent;       // the argument's content, if any...
      // Callback for parsed command line arg...
      public delegate bool cmdLineArgFunc( CommandLineArg argDef );   // function called on this element being parsed.
      public cmdLineArgFunc   handler;


      public CommandLineArg( bool isRequired, bool onlyOneAllowed, int oneBasedOrder, string description, cmdLineArgFunc argHandler )
         {
         presentInCmdLn    = false;
         required          = isRequired;
         onlyOne           = onlyOneAllowed;
         foundOnCmdLn      = false;
         presentInCfgFile  = false;
         // Zero or a negative value marks an unordered argument that matches any position.
         if( oneBasedOrder > 0 )
            {
            ordered           = true;
            // For example, oneBasedOrder 2 gives order 1, which matches the second simple argument
            // on the command line.
            order             = oneBasedOrder - 1;   // zero-based internal order representation.
            }
         else
            {
            ordered           = false;
            order             = 0;
            }
         argDescription    = description;
         handler           = argHandler;
         }// CommandLineArg constructor
      }


   /// <summary>
   /// Parses flags and simple arguments against fixed-size tables. Declare the counts, define every
   /// slot, then call ParseArgs and, optionally, load the config file.
   /// </summary>
   public class CommandLine
      {
      /// <summary>
      /// A negative sentinel from parseFlag, kept apart from -1 so that ParseArgs shows help
      /// instead of only failing.
      /// </summary>
      private const int             helpFlagReturnCode = -7;
      private CommandLineArg        []sArgs; // Simple arg list...
      /// <summary>
      /// simpleCount is the zero-based position of the next simple argument on the command line.
      /// </summary>
      private int                   sArgDefCount, simpleCount;
      private CommandLineFlagArg    []fArgs; // Flag arg list...
      private int                   fArgDefCount;
      private Cns.CmdLnHelpOption  helpType;


      public CommandLine( int numberOfFlagArgs, int numberOfSimpleArgTypes, Cns.CmdLnHelpOption helpOnError )
         {
         helpType = helpOnError;
         // A count of zero leaves the array null. The parsers treat null as "none of this kind
         // defined".
         if( numberOfFlagArgs > 0 )
            fArgs = new CommandLineFlagArg[ numberOfFlagArgs ];
         if( numberOfSimpleArgTypes > 0 )
            sArgs = new CommandLineArg[ numberOfSimpleArgTypes ];
         }// Constructor


      /*******************************************************
       * DefineFlagArg - Defines a flag argument, e.g., /dir
       * takes an argument...
       * @param flagStr - A flag that must not contain any
       *  whitespace or start with / or -.
       * @param description - A short sentence explaining
       *  the meaning of the flag, without a period or capital
       *  letter; this will be used to construct error messages.
       * @param isRequired - boolean; true if the argument must
       *  appear on the command line.
       * @param isCaseSensitive - boolean; true if the command
       *  line must express the flag in the same case as this
       *  flag is defined.
       * @param mustHaveContent - boolean; true if there must
       *  be flag content; an error is generated if there was
       *  no content even though the flag was found; the
       *  content will be an argument after the flag argument.
       * @param onlyOneAllowed - boolean; true if it doesn't make sense for
       *  this flag argument to appear more than once.
       * @param argHandler - Callback if the flag needs to be handled.
       *******************************************************/
      public bool DefineFlagArg( string flagStr, string description, bool isRequired, bool isCaseSensitive, bool mustHaveContent, bool onlyOneAllowed, CommandLineFlagArg.flagArgFunc argHandler )
         {
         // Requires fArgs to be allocated. With zero declared flags, fArgs is null and this line
         // throws.
         if( fArgDefCount >= fArgs.Length )
            {
            Cns.ReportError( "The program tried to define more flag arguments than it initialized." );
            return false;
            }
         fArgs[ fArgDefCount ] = new CommandLineFlagArg( flagStr, description, isRequired, isCaseSensitive, mustHaveContent, onlyOneAllowed, argHandler );
         fArgDefCount++;
         return true;
         }// DefineFlagArg


      /*******************************************************
       * DefineSimpleArg - Defines a simple, i.e., non-flag,
       * argument.
       *******************************************************/
      public bool DefineSimpleArg( bool isRequired, bool onlyOneAllowed, int oneBasedOrder, string contentDescription, CommandLineArg.cmdLineArgFunc argHandler )
         {
         if( sArgDefCount >= sArgs.Length )
            {
            Cns.ReportError( "The program tried to define more simple arguments than it initialized." );
            return false;
            }
         sArgs[ sArgDefCount ] = new CommandLineArg( isRequired, onlyOneAllowed, oneBasedOrder, contentDescription, argHandler );
         sArgDefCount++;
         return true;
         }// DefineSimpleArg


      /// <summary>
      /// ParseArgs - Primary method for parsing command line parameters; to use
      /// you must construct a CommandLine object, then define flag args and simple
      /// args, then call ParseArgs (this method)...  This method parses flag
      /// arguments (i.e., dash arguments) and simple arguments (which appear without
      /// any leading characters) according to a series of strict rules...
      /// 
      /// A program using the command-line class must start by constructing a
      /// CommandLine object.  Next, the program must make successive calls
      /// to either DefineFlagArg or DefineSimpleArg.
      /// 
      /// The intended average use is this:
      /// 
      ///  CommandName arg1 arg2 arg3 /Flag1 Flag1Arg /Flag2 Flag2Arg
      ///  CommandName /tp "\Source\Test Themes Path\" Browser URL
      /// 
      /// </summary>
      /// <param name="args">The command-line parameters as handed
      ///  to the application via the Main entry point arg list.
      /// </param>
      /// <returns> True if the command-line could be parsed succesfully, or
      ///  false if it could not. </returns>
      public bool ParseArgs( ref string[] args )
         {
         // Every declared slot must be filled, because the loops below dereference each entry
         // without a null check.
         if( fArgDefCount > 0 && fArgs.Length > fArgDefCount )
            {
            Cns.ReportError( "The application did not define all the flag arguments it set up." );
            return false;
            }
         if( sArgDefCount > 0 )
            {
            // When nothing is defined the check is skipped, so an array allocated but left
            // unfilled still fails later on null entries.
            if( sArgs == null || sArgDefCount < sArgs.Length )
               {
               Cns.ReportError( "The application did not define all the simple arguments it set up." );
               return false;
               }
            }

         // reset for the command-line pass...
         simpleCount = 0;
         // Start scanning all of the words on the command line...
         for( int index = 0; index < args.Length; index++ )
            {
            // An empty argument string has no first character, so it is reported as an illegal flag.
            if( args[ index ].Length == 0 || args[ index ][ 0 ] == '/' || args[ index ][ 0 ] == '-' )
               {
               // Flag-argument stuff you can do on the command line...
               if( args[ index ].Length < 2 )
                  {
                  Cns.ReportCmdLnError( "Illegal command-line argument: '" + args[ index ] + "'.", helpType );
                  return false;
                  }

               // Handle parsing the flag argument, i.e., dash stuff...
               index = parseFlag( index, args[ index ], ( index + 1 >= args.Length ) ? null : args[ index + 1 ] );
               if( index < 0 )
                  {
                  // Help returns false even though it is not an error, so the caller exits without
                  // running.
                  if( index == helpFlagReturnCode )
                     Cns.ShowCmdLineHelp();
                  return false;
                  }// if( index < 0 )
               }// if
            else // Non-flag arguments  (Much more simple to handle...)
               {
               if( !parseSimpleArg( args[ index ] ) )
                  return false;
               }// else
            }// for each arg on the command line...


         // End by checking that all required arguments were supplied...
         int            reqFound = 0;
         StringBuilder  sArgNeeded = new StringBuilder();
         if( fArgs != null )
            {
            for( int index = 0; index < fArgs.Length; index++ )
               {
               // Only command-line presence counts, so a required flag supplied solely through the
               // config file is still reported as missing, as long as the config is loaded after
               // this call.
               if( fArgs[ index ].required && !fArgs[ index ].presentInCmdLn )
                  {
                  if( reqFound > 0 ) sArgNeeded.Append( ", " );
                  reqFound++;
                  sArgNeeded.Append( "Flag argument /" );
                  sArgNeeded.Append( fArgs[ index ].flag );
                  }// if
               }// for each flag arg found
            }// if
         
         if( sArgs != null )
            {
            for( int index = 0; index < sArgs.Length; index++ )
               {
               if( sArgs[ index ].required && !sArgs[ index ].presentInCmdLn )
                  {
                  if( reqFound > 0 ) sArgNeeded.Append( ", " );
                  reqFound++;
                  sArgNeeded.Append( sArgs[ index ].argDescription );
                  sArgNeeded.Append( " simple argument" );
                  }// if
               }// for each simple arg found
            }// if

         if( reqFound > 0 )
            {
            string  eMsg;
            // Builds one message listing every missing argument, such as "Flag argument /dir,
            // Theme simple argument".
            if( reqFound < 2 )
               eMsg = "The following required argument was missing:\r\n    ";
            else
               eMsg = "The following " + reqFound.ToString() + " required arguments were missing:\r\n    ";
            Cns.ReportCmdLnError( eMsg + sArgNeeded.ToString(), helpType );
            return false;
            }// if
         return true;
         }// ParseArgs


      /*******************************************************
       * parseFlag - parses a flag element and contained
       * argument, if appropriate...
       * @return - index of the last successfully parsed element,
       *  which could be the argument to the flag, or -1 if the
       *  parse failed, or helpFlagReturnCode if the operator
       *  asked for help...
       *******************************************************/
      private int parseFlag( int x, string arg, string nextArg )
         {
         // With no flags defined, a dashed word is treated as a simple argument, so values like
         // "-5" can still be passed.
         if( fArgs == null )
            {
            // In this case, a message has already been output...
            if( !parseSimpleArg( arg ) )
               return -1;
            else
               return x;      // Presume we've handled it correctly...
            }

         int      at;
         string   cmpFlag,fcFlag,lcFlag,content = null;

         // See if this argument includes an equals sign or a colon, whichever comes first...
         at = arg.IndexOfAny( new char[] { ':', '=' } );
         if( at == -1 )
            {
            at = arg.IndexOf(' ');
            }

         if( at == -1 )
            {
            fcFlag  = arg.Substring( 1 );
            }
         else
            {
            // Takes the text between the leading '/' or '-' and the separator, then moves at past
            // the separator. "/n=5" gives flag "n" and content "5".
            fcFlag  = arg.Substring( 1, at++ - 1 );
            // A trailing separator with nothing after it, as in "/n=", leaves content null, so the
            // next word may be used instead.
            if (arg.Length > at)
               content = arg.Substring( at );
            }

         lcFlag = fcFlag.ToLower();

         // Check for help...
         if( lcFlag == "?" || lcFlag == "help" )
            return helpFlagReturnCode;

         // Now try to find the flag in the list...
         CommandLineFlagArg  flagInfo = null;
         for( at = 0; at < fArgs.Length; at++ )
            {
            // Each definition chooses its own matching mode, so case-sensitive and
            // case-insensitive flags can be mixed.
            if( fArgs[at].caseSens )
               cmpFlag = fcFlag;
            else
               cmpFlag = lcFlag;

            if( cmpFlag == fArgs[ at ].flag )
               { flagInfo = fArgs[ at ]; break; }
            }

         if( flagInfo == null )
            {
            Cns.ReportCmdLnError( "Unrecognized flag argument: '" + arg + "'.", helpType );
            return -1;
            }

         // A repeated flag is rejected only when onlyOne is set. Otherwise the later content
         // replaces the earlier.
         if( flagInfo.presentInCmdLn && flagInfo.onlyOne )
            {
            Cns.ReportCmdLnError( "More than one '/" + fcFlag + "' flag argument present (only one allowed).", helpType );
            return -1;
            }

         flagInfo.presentInCmdLn = true;

         // if content is mandatory...
         if( flagInfo.hasContent )
            {
            if( content == null )
               {
               // Content can come from the next word only when the flag itself had none. That word
               // is taken even if it starts with '/'.
               if( nextArg == null )
                  {
                  Cns.ReportCmdLnError( "Could not find the content associated with the '/" + fcFlag + "' argument.", helpType );
                  return -1;
                  }
               content = nextArg;
               x++;   // The next argument was consumed as this flag's content...
               }// if no content...

            // Content given to a flag that does not require content is dropped, though the
            // handler's error message still shows it.
            flagInfo.argContent = content;
            }// This flag has associated data to acquire...

         // Check for a callback...
         if( flagInfo.handler != null && !flagInfo.handler( flagInfo ) )
            {
            string argument;
            if( content == null )
               argument = " (no content).";
            else
               argument = " content: '" + content + "'.";
            Cns.ReportCmdLnError( "Handler failed for the /" + fcFlag + argument, helpType );
            return -1;
            }// if
         // Returns the index of the last word used. The caller's loop increment then moves past
         // it.
         return x;
         }// parseFlag()

      
      /*******************************************************
       * parseSimpleArg - parses a simple, i.e., non-flag
       * argument, according to whatever order they were
       * defined in...
       *******************************************************/
      private bool parseSimpleArg( string arg )
         {
         if( sArgs == null )
            {
            Cns.ReportCmdLnError( "No information is available to parse argument: '" + arg + "'.", helpType );
            return false;
            }

         CommandLineArg   sArgDesc = null;
         for( int index = 0; index < sArgs.Length; index++ )
            {
            // The first definition that matches wins. An unordered definition placed before
            // ordered ones takes every position.
            if( !sArgs[ index ].ordered || sArgs[ index ].order == simpleCount )
               { sArgDesc = sArgs[ index ]; break; }
            }

         if( sArgDesc == null )
            {
            Cns.ReportCmdLnError( "Could not identify this argument: '" + arg + "'.", helpType );
            return false;
            }

         if( sArgDesc.presentInCmdLn && sArgDesc.onlyOne )
            {
            Cns.ReportCmdLnError( "More than one '" + sArgDesc.argDescription + "' argument present (only one allowed).", helpType );
            return false;
            }

         sArgDesc.presentInCmdLn = true;
         sArgDesc.argContent = arg;
 
         // Check for a callback...
         if( sArgDesc.handler != null && !sArgDesc.handler( sArgDesc ) )
            {
            Cns.ReportCmdLnError( "Handler failed for the command-line argument: '" + arg + "'.", helpType );
            return false;
            }// if

         // The position advances only on success. A failed word ends parsing, so later positions
         // are never reached.
         simpleCount++;
         return true;
         }// parseSimpleArg


      /// <summary>
      /// parseConfigArgs - This method handles parsing command-line arguments
      /// that came from a command-line argument element in the config-file.
      /// </summary>
      /// <param name="cmdArgList"> The xml-node-list handed to the application.</param>
      /// <returns> True if the method could parse the arg list successfully; false
      ///  if the method could not parse the command line arg list in the config file
      ///  successfully.
      /// </returns>
      public bool parseConfigArgs( XmlNodeList cmdArgList )
         { // Process the <cmdArg> elements from the configuration file...
         // Config arguments run after the folder, file and value sections, so handlers can already
         // look up those values.
         for( int count = 0; count < cmdArgList.Count; count++ )
            {
            XmlNode  xmlCmdArgDescriptor = cmdArgList[ count ];
            XmlAttribute   attrib = xmlCmdArgDescriptor.Attributes[ "flag" ];
            if( attrib != null )
               {
               // This is a flag arg...
               if( !parseConfigFlagArg( attrib.Value, xmlCmdArgDescriptor.InnerText ) )
                  return false;
               }
            else // This is a non-flag version; might have an order attrib.
               {
               // Without an order attribute, the default 0 matches the first ordered argument, or
               // any unordered one.
               int      ordinalPos = 0;
               attrib = xmlCmdArgDescriptor.Attributes[ "order" ];
               if( attrib != null )
                  {
                  // An order position was provided...
                  string   order = attrib.Value;
                  if( order != null )
                     {
                     // The value is used as is, compared against the zero-based order. order="1"
                     // therefore selects the argument defined with oneBasedOrder 2.
                     if( !Int32.TryParse( order, out ordinalPos ) )
                        {
                        Cns.ReportError( "An 'order' attribute appeared with invalid content in the config file (order=\"" + order + "\")." );
                        return false;
                        }
                     }
                  else
                     {
                     Cns.ReportError( "An 'order' attribute appeared without any content in the config file." );
                     return false;
                     }
                  }// if attrib non-null...

               // Now parse the non-flag value...
               if( !parseSimpleConfigArg( xmlCmdArgDescriptor.InnerText, ordinalPos ) )
                  return false;
               }// else
            }// for each command-line argument found in config file...
         return true;
         }// parseConfigArgs

      /// <summary>
      /// parseConfigFlagArg - This method determines whether the named flag argument exists
      /// in the current program's list of program-defined flag arguments, and then calls
      /// the corresponding handler for the flag if the flag is present in the list, if the
      /// flag is not already present in the command line args, and if all arguments other
      /// than handler are in order / formatted properly, etc.  This method is similar to
      /// but separate from parseFlag, which handles parsing true command-line arguments.
      /// </summary>
      /// <param name="flag"> The flag which we want to parse and about which we want
      ///  to extract any optional content.</param>
      /// <param name="content"> The content of the flag element; null if the element is empty. </param>
      /// <returns> True if the method parsed the flag successfully, or if the existing flag
      ///  had already been set via the command line; false if the method was unable to parse
      ///  the flag correctly. </returns>
      private bool parseConfigFlagArg( string flag, string content )
         {
         if( fArgs == null )
            {
            Cns.ReportError( "Config file specified a command-line flag argument (/" + flag + "), but no flag arguments are defined." );
            return false;
            }

         // Make sure we actually got a flag element from the config file...
         if( flag == null || flag.Length < 1 )
            {
            Cns.ReportError( "Config file contained a <cmdArg> element with an empty 'flag' attribute" );
            return false;
            }

         // Try to find the flag in the list...
         CommandLineFlagArg  flagInfo = null;
         string   cmpFlag,
                  lcFlag = flag.ToLower();
         int      at;
         for( at = 0; at < fArgs.Length; at++ )
            {
            // flagInfo is left pointing at the last entry when nothing matches, so the index test
            // below, not flagInfo, decides whether a flag was found.
            flagInfo = fArgs[ at ];
            if( flagInfo.caseSens )
               cmpFlag = flag;
            else
               cmpFlag = lcFlag;

            if( cmpFlag == flagInfo.flag )
               break;
            }// for

         if( at >= fArgs.Length )
            {
            Cns.ReportError( "Unrecognized flag argument in config file: /" + flag + "." );
            return false;
            }

         // A flag already given on the command line is skipped without error, and its handler is
         // not called again.
         if( flagInfo.presentInCmdLn )
            return true; // The command line takes priority...

         // Set this values so we know what's going on with command-line args...
         flagInfo.presentInCfgFile = true;

         // Now check whether content is mandatory...
         if( flagInfo.hasContent )
            {
            // The config file has no next-word fallback, so required content must be in the
            // element text itself.
            if( content == null || content.Length < 1 )
               {
               Cns.ReportError( "A /" + flag + " command-line argument in the config file is missing required content." );
               return false;
               }
            flagInfo.argContent = content;
            }// This flag has associated data to acquire...

         // Check for the callback...
         if( flagInfo.handler != null && !flagInfo.handler( flagInfo ) )
            {
            string msg = ( content == null ) ? " (with no content)." : " with content: '" + content + "'.";
            Cns.ReportError( "Handler failed for the config-file /" + flag + msg );
            return false;
            }// if
         return true;
         }// parseConfigFlagArg()


      /// <summary>
      /// parseConfigSimpleArg - Sets up the information about a simple command-line
      /// argument that was supplied by the config file.  It's similar to
      /// parseSimpleArg but is separate, since the order in which simple
      /// arguments can be suppled is more flexible in the non-command-line
      /// version of the command line.  The order= attribute selects the
      /// element in the array to check.  Then, we mark the element as
      /// present, fill in its content, and call its callback if any.
      /// </summary>
      /// <param name="arg"> The argument supplied by the config file as an
      ///  element's inner text.</param>
      /// <param name="order"> The ordinal number of the argument, compared
      ///  against the stored order value of each element.
      /// </param>
      /// <returns> True if the method could successfully parse the command-line
      ///  arg as sent from the configuration file; false if the order attribute
      ///  number indexes a non-existent element in the simple args, or if the
      ///  handler failed.
      /// </returns>
      private bool parseSimpleConfigArg( string arg, int order )
         {
         if( sArgs == null )
            {
            Cns.ReportError( "No information is available to parse config-file simple command-line argument: '" + arg + "'." );
            return false;
            }

         CommandLineArg   sArgDesc = null;
         int      index;
         for( index = 0; index < sArgs.Length; index++ )
            {
            sArgDesc = sArgs[ index ];
            // Uses the order from the attribute instead of the simpleCount position, so config
            // arguments may appear in any sequence.
            if( !sArgDesc.ordered || sArgDesc.order == order )
               break;
            }

         if( index >= sArgs.Length )
            {
            Cns.ReportError( "Could not identify this command-line argument in the config-file: '" + arg + "'." );
            return false;
            }

         // Unlike flags, a simple argument defers to the command line only when it is onlyOne.
         // Otherwise the config value replaces the content and the handler runs again.
         if( sArgDesc.presentInCmdLn && sArgDesc.onlyOne )
            return true; // Command-line version takes priority...

         sArgDesc.presentInCfgFile = true;
         sArgDesc.argContent = arg;
 
         // Check for the callback...
         if( sArgDesc.handler != null &&  !sArgDesc.handler( sArgDesc ) )
            {
            Cns.ReportError( "Handler failed for the config-file command-line argument: '" + arg + "'." );
            return false;
            }// if

         return true;
         }// parseConfigSimpleArg
      }//class CommandLine
   }
