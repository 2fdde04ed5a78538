using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Globalization;    // CultureInfo

namespace ConsLib
   {
   public class ConfigPath
      {
      public string id,
                    rootId,
                    type,
                    info,
                    envVar,
                    path,
                    fullPath;
      /// <summary>
      /// Set from Directory.Exists for folders and File.Exists for files, and refreshed when paths
      /// are rebuilt.
      /// </summary>
      public bool   exists;
      /// <summary>
      /// DateTime.MinValue when the folder or file did not exist at load time.
      /// </summary>
      public DateTime lastModUtc;
      }

   /// <summary>
   /// A &lt;string&gt; entry. value is the trimmed inner text, so it may be empty.
   /// </summary>
   public class ConfigString
      {
      public string id,
                    type,
                    info,
                    value;
      }

   /// <summary>
   /// An &lt;int&gt; entry. An empty element yields zero rather than an error.
   /// </summary>
   public class ConfigInt
      {
      public string id,
                    type,
                    info;
      public int    value;
      }

   /// <summary>
   /// A &lt;float&gt; entry. An empty element yields zero; the text is parsed with the invariant
   /// culture.
   /// </summary>
   public class ConfigFloat
      {
      public string id,
                    type,
                    info;
      public double value;
      }

   // For use with the XmlNode .Attributes elements...
   public class ConfigFile
      {
      // Attribute names for scanning an XML configuration file.
      public static string   idStr     = "id",
                             rootIdStr = "rootId",
                             envVarStr = "envVar",
                             typeStr   = "type",
                             infoStr   = "info";
                          
      // Items available about the configuration file.
      public bool           configFileLoaded;
      public string         cfgFileName,
                            cfgFilePath,
                            cfgFileSpec;

      // Information available through the configuration file.
      public SortedList<string, ConfigPath>   folderList;
      public SortedList<string, ConfigPath>   fileList;
      public SortedList<string, ConfigString> stringList;
      public SortedList<string, ConfigInt>    intList;
      public SortedList<string, ConfigFloat>  floatList;


      /// <summary>
      /// Set only after the XML loads, so the &lt;CmdLnArgs&gt; section can pass arguments to the
      /// parser.
      /// </summary>
      public CommandLine   cmdLn;
      
      // Clears config file...
      public void Clear()
         {
         // Lists stay allocated and are only emptied. A later load reuses them with their
         // current-culture comparer.
         if( folderList != null ) folderList.Clear();
         if( fileList   != null ) fileList.Clear();
         if( stringList != null ) stringList.Clear();
         if( intList    != null ) intList.Clear();
         if( floatList  != null ) floatList.Clear();
         }
            
      /// <summary>
      /// loadConfigFile - This routine handles loading the specified config file for
      /// a program, and remains active until execution of the program is terminated.
      /// </summary>
      /// <param name="configFileSpec"> This is the fully-qualified or partial path
      ///  for the configuration file.  If only a path is provided, the default
      ///  configuration filename will be appended to the path.  If only a filename
      ///  is provided (no path), the default path below will be prepended.</param>
      /// <param name="defaultPath"> This path will be used only if a path is not
      ///  available through the configFileSpec parameter; if both are null, then
      ///  the configuration file will be sought in the current execution directory.
      /// </param>
      /// <returns>True if the specified configuration file was found and all elements
      ///  were parsed correctly.  Otherwise, returns false.</returns>
      public bool LoadConfigFile( string configFileSpec, string defaultPath, CommandLine cmdLnObject )
         {
         // Default file name and path are the current path, and the default configuration file name.
         cfgFileName = null;
         // All three names are reset before any early return, so a failed load leaves no stale
         // file name behind.
         cfgFilePath = null;
         cfgFileSpec = null;
         // Cleared here, so a failed load does not feed config arguments into an earlier
         // CommandLine object.
         cmdLn = null;
         if( configFileSpec == null ) // No file name was specified; use the defaults...
            {
            cfgFileName = Cns.defaultConfigName;
            // A null configFileSpec means the default file name in defaultPath, or in the current
            // directory when defaultPath is also null.
            cfgFilePath = ( defaultPath == null ) ? Environment.CurrentDirectory : defaultPath;
            }
         else // A file name was provided; see if an absolute path was provided, and if not, use one...
            {
            cfgFileName = Path.GetFileName( configFileSpec );
            cfgFilePath = Path.GetDirectoryName( configFileSpec );
            // A bare file name such as "app.xml" has an empty directory part. It then takes
            // defaultPath or the current directory, as in the no-spec case.
            if( cfgFilePath == string.Empty )
               cfgFilePath = ( defaultPath == null ) ? Environment.CurrentDirectory : defaultPath;
            }// else

         // Make sure the current path ends with a backslash (\).
         Cns.endPathWithBackslash( ref cfgFilePath );
         // Plain concatenation, so the path needs the trailing backslash added above. For example
         // "C:\Tools" and "app.xml" become "C:\Tools\app.xml".
         string configSpec = cfgFilePath + cfgFileName;
         if( !File.Exists( configSpec ) )
            {
            // Reports a missing file with the full path that was tried and returns false before
            // any parse is attempted.
            Cns.ReportError( "Cannot find the specified XML configuration file ('" + configSpec + "')." );
            return false;
            }// if
         
         // We know that the file exists; open for loading...
         XmlDocument xmlCfgDoc = new XmlDocument();
         // With no resolver, external DTDs and entities are not fetched while loading.
         xmlCfgDoc.XmlResolver = null;
         try
            {
            xmlCfgDoc.Load( configSpec );
            }
         catch( XmlException e )
            {
            // Only XmlException is caught. I/O errors such as a locked file are not caught here.
            Cns.ReportException( "Cannot load the specified XML configuration file ('" + cfgFileName + "');", e.Message );
            return false;
            }

         // Remember the command-line object so we can process command-line arguments
         // that appear in the config file...
         cmdLn = cmdLnObject;
         // Load the major sections of the config file.
         XmlNode  topElement = xmlCfgDoc.DocumentElement;
         // Order matters. Files resolve their rootId against folders, so folders must load first.
         // Evaluation stops at the first section that fails, so later sections are never read, and
         // configFileLoaded stays unchanged.
         if( !loadFoldersElement(topElement.SelectNodes( "Folders/folder" )) ||
             !loadFilesElement  (topElement.SelectNodes( "Files/file" ))     ||
             !loadStringsElement(topElement.SelectNodes( "Strings/string" )) ||
             !loadIntsElement   (topElement.SelectNodes( "Ints/int" ))       ||
             !loadFloatsElement (topElement.SelectNodes( "Floats/float" ))   ||
             !loadCmdArgsElement(topElement.SelectNodes( "CmdLnArgs/cmdArg" )) )
            return false;

         // Finally, indicate whether we loaded the specified file...
         configFileLoaded = true;
         return true;
         }// loadConfigFile


      /// <summary>
      /// setFolderPath - This method allows a program that uses the standard configuration
      /// file loader to set a path that is available in the configuration file.
      /// This method assumes that the provided path is correctly formed (i.e., assumes that
      /// the caller has called ensureDirAvailable)
      /// </summary>
      /// <param name="idName"> The 'id' attribute for the element in the configuration
      ///  file.
      /// </param>
      /// <param name="newProvidedPath"> The path is assumed to be correctly formed
      ///  (i.e., caller must call ensureDirAvailable); a trailing backslash is added
      ///  if it is missing.
      /// </param>
      /// <returns> True if the path was loaded into the folders list; false if it was
      ///  not; the method will return false if it yielded an embedded full path but the
      ///  method could not identify a valid rootId directory (i.e., the method couldn't
      ///  come up with a full path to the folder).
      /// </returns>
      public bool setFolderPathByName( string idName, string newProvidedPath )
         {
         // Replaces a folder's path at run time and then refreshes every dependent full path.
         ConfigPath configPathDescriptor;
         if( folderList == null || !folderList.TryGetValue( idName, out configPathDescriptor ) )
            return false;
         
         // Stored paths must end in a backslash so that root + child concatenation stays correct.
         Cns.endPathWithBackslash( ref newProvidedPath );
         configPathDescriptor.path = newProvidedPath;
         if( configPathDescriptor.rootId != null )
            {
            // rebuild is false here, so the root's stored fullPath is used as it is; nested roots
            // are refreshed by rebuildFolderPaths below.
            string rootFullPath = getRootPath( configPathDescriptor.rootId, false );
            if( rootFullPath == null )
               return false;

            configPathDescriptor.fullPath = rootFullPath + newProvidedPath;
            }
         else
            configPathDescriptor.fullPath = newProvidedPath;
         // Folders go before files, because file paths read their root folder's fullPath.
         rebuildFolderPaths();
         rebuildFilePaths();
         return true;
         }// setFolderPath

      /// <summary>
      /// rebuildFolderPaths - re-sets the paths for all configuration-file provided
      /// paths that are based on the root path.  The idea is that you should call
      /// this routine if you change one or more paths on the fly.
      /// </summary>
      public void rebuildFolderPaths()
         {
         // Recomputes fullPath for every folder that has a rootId, and exists for every folder.
         // lastModUtc is left unchanged here.
         if( folderList == null )
            return;

         for( int index = 0; index < folderList.Count; index++ )
            {
            // Values are in key order, not dependency order. getRootPath with rebuild recomputes
            // each ancestor, so the order does not matter.
            ConfigPath configPathDescriptor = folderList.Values[ index ];
            if( configPathDescriptor.rootId != null )
               configPathDescriptor.fullPath = getRootPath( configPathDescriptor.rootId, true ) + configPathDescriptor.path;
            configPathDescriptor.exists = Directory.Exists( configPathDescriptor.fullPath );
            }
         }
         
      /// <summary>
      /// rebuildFilePaths - re-sets the paths for all configuration-file provided
      /// paths that are based on a root path.
      /// </summary>
      public void rebuildFilePaths()
         {
         // Needs folderList, because every rooted file looks up its root there.
         if( fileList == null || folderList == null )
            return;

         for( int index = 0; index < fileList.Values.Count; index++ )
            {
            ConfigPath configPathDescriptor = fileList.Values[ index ];
            if( configPathDescriptor.rootId != null )
               {
               // Uses the folders' stored fullPath, so call rebuildFolderPaths first.
               configPathDescriptor.fullPath = getRootPath( configPathDescriptor.rootId, false ) + configPathDescriptor.path;
               configPathDescriptor.exists = File.Exists( configPathDescriptor.fullPath );
               }
            }
         }

      /// <summary>
      /// getRootPath - Retrieves a root path through the provided rootId
      /// identifier; if the indexed folder has no rootId of its own, its
      /// path is returned; otherwise its full path is returned, after
      /// calling getRootPath recursively on that rootId if rebuild is set
      /// (providing a compound path).
      /// </summary>
      /// <param name="rootId"> A string meant to index an element in the
      ///  configuration-file folder list.  If no element exists at the
      ///  provided index, null will be returned.
      /// </param>
      /// <returns> The full path, including any drive designation, and not
      ///  including the file name; otherwise, null if the provided rootId
      ///  does not index an element in the prepared config-file
      ///  folder list.
      /// </returns>
      public string getRootPath( string rootId, bool rebuild )
         {
         // Reports an error and returns null when folderList is unallocated or the id is absent.
         // Callers must check for null.
         if( folderList == null )
            {
            Cns.ReportError( "Could not get a rootId folder (id=\"" + rootId + "\"); the folder-list is empty." );
            return null;
            }

         ConfigPath configDescriptor;
         if( !folderList.TryGetValue( rootId, out configDescriptor ) )
            {
            Cns.ReportError( "The root folder with id=\"" + rootId + "\" is not in the folder list." );
            return null;
            }

         if( configDescriptor.rootId == null )
            return configDescriptor.path;

         // Otherwise, this is a path provided relative to some other path...
         if( rebuild )
            {
            // Recursion follows the rootId chain to a top-level folder. A cycle of rootIds never
            // ends and overflows the stack.
            configDescriptor.fullPath = getRootPath( configDescriptor.rootId, true ) + configDescriptor.path;
            configDescriptor.exists = Directory.Exists( configDescriptor.fullPath );
            }// if
         
         // Without rebuild this returns the cached fullPath, which may be null if this folder has
         // not been resolved yet.
         return configDescriptor.fullPath;
         }// getRootPath

      /// <summary>
      /// getFullPath - This method returns the full path for a specified named directory.
      /// </summary>
      /// <param name="name"> The name of the directory name to look up, via the 'id' attribute. </param>
      /// <param name="defaultPath"> The default path to use, if we cannot look up the name. </param>
      /// <returns> The full path, including drive designation. </returns>
      public string getFullPathByName( string name, string defaultPath )
         {
         ConfigPath configPathDescriptor = null;
         if( folderList != null && folderList.TryGetValue( name, out configPathDescriptor ) )
            return configPathDescriptor.fullPath;

         // Returns defaultPath when the lists are unallocated or the id is absent, so the caller
         // never needs to check for null.
         return defaultPath;
         }// getFullPath


      /// <summary>
      /// getFolderByName - Returns the configPath element for the named folder.
      /// </summary>
      /// <param name="name">The 'id' attribute name specified by the configuration file for the folder in question.</param>
      public ConfigPath getFolderByName( string name )
         {
         ConfigPath configPathDescriptor = null;
         if( folderList == null || !folderList.TryGetValue( name, out configPathDescriptor ) )
            return null;

         return configPathDescriptor;
         }
       

      /// <summary>
      /// getFullPath - This method returns the full path for a specified named file.
      /// </summary>
      /// <param name="name"> The name of the file specification to look up, via the 'id' attribute. </param>
      /// <param name="defaultPath"> The default path to use, if we cannot look up the name. </param>
      /// <returns> The full path, including drive designation. </returns>
      public string getFilePathByName( string name, string defaultPath )
         {
         ConfigPath configPathDescriptor = null;
         if( fileList == null || !fileList.TryGetValue( name, out configPathDescriptor ) )
            return defaultPath;
            
         return configPathDescriptor.fullPath;
         }// getFullPath

      /// <summary>
      /// getFileByName - Returns the configPath element for the named file.
      /// </summary>
      /// <param name="name"> The name specified by the 'id' attribute for the
      ///  specified file.  </param>
      /// <returns> The config descriptor for the specified file; or null if
      /// the specified name is not in the configuration file. </returns>
      public ConfigPath getFileByName( string name )
         {
         ConfigPath configPathDescriptor = null;
         if( fileList == null || !fileList.TryGetValue( name, out configPathDescriptor ) )
            return null;

         return configPathDescriptor;
         }// getFileByName


      /// <summary>
      /// getStringByName - Returns the string value for the named string from the
      /// configuration file.
      /// </summary>
      /// <param name="name"> The name specified by the 'id' attribute for the
      ///  specified string.  </param>
      /// <returns> The string value for the specified string; or defaultString if
      /// the specified name is not in the configuration file or its value
      /// is empty. </returns>
      public string getStringByName( string name, string defaultString )
         {
         // Null, missing and empty values all fall back to defaultString. An entry that is present
         // but blank cannot override the default.
         ConfigString configStringDescriptor;
         if( stringList == null || !stringList.TryGetValue( name, out configStringDescriptor ) ||
             configStringDescriptor == null || configStringDescriptor.value == null || configStringDescriptor.value.Length < 1 )
            return defaultString;
         
         return configStringDescriptor.value;
         }// getStringByName


      /// <summary>
      /// getIntByName - Returns an int value from the configuration file.
      /// </summary>
      /// <param name="name"> The name specified by the 'id' attribute for the
      ///  specified int variable.  </param>
      /// <param name="value"> The int value found from the configuration file;
      ///  set to Int32.MinValue if this method returns false. </param>
      /// <returns> True if the name was found and the corresponding int value was
      ///  returned; false if the method could not return a value for the named int. </returns>
      public bool getIntByName( string name, out int value )
         {
         // Set before the lookup so that the out value is defined on every path.
         value = Int32.MinValue;
         ConfigInt configIntDescriptor;
         if( intList == null || !intList.TryGetValue( name, out configIntDescriptor ) )
            return false;

         value = configIntDescriptor.value;
         return true;
         }// getIntByName

      /// <summary>
      /// getFloatByName - Returns a double value from the configuration file.
      /// </summary>
      /// <param name="name"> The name specified by the 'id' attribute for the
      ///  specified floating-point variable.  </param>
      /// <param name="value"> The double value found from the configuration file;
      ///  set to Double.NaN if the method returns false. </param>
      /// <returns> True if the name was found and the corresponding double value was
      ///  returned; false if the method could not return a value for the named double. </returns>
      public bool getFloatByName( string name, out double value )
         {
         value = Double.NaN;
         ConfigFloat configFloatDescriptor;
         if( floatList == null || !floatList.TryGetValue( name, out configFloatDescriptor ) )
            return false;

         value = configFloatDescriptor.value;
         return true;
         }// getFloatByName
                                            
      /// <summary>
      /// loadFoldersElement - This method handles the task of loading
      /// the configuration file <Folders> element.
      /// </summary>
      private bool loadFoldersElement( XmlNodeList folders )
         {
         // SelectNodes returns an empty list rather than null when the section is absent, so an
         // empty folder list is still allocated.
         if( folders == null )
            return true;

         // Allocate a list of the correct size so we don't have to add
         // members to the list one by one.
         if( folderList == null )
            folderList = new SortedList<string, ConfigPath>( folders.Count, StringComparer.CurrentCulture );

         int           count;
         for( count = 0; count < folders.Count; count++ )
            {
            XmlNode  xmlFolderDescriptor = folders[ count ];
            if( xmlFolderDescriptor != null )
               {
               // Get the 'id' attribute value to use as the name for
               // each folder/directory.
               string   idValue = Cns.getXmlAttribute( xmlFolderDescriptor, idStr );
               // A missing id stops the whole load. count in the message is the zero-based
               // position among <folder> elements.
               if( idValue == null )
                  {
                  Cns.ReportError( "In configuration file, no ID found for folder #" + count + "." );
                  return false;
                  }

               // Make sure duplicates are not used...
               if( folderList.IndexOfKey( idValue ) >= 0 )
                  {
                  Cns.ReportError( "In configuration file, duplicate folder ID found: <folder id=\"" + idValue + "\">." );
                  return false;
                  }// if

               // Store the folder path information...
               ConfigPath cfgPathInformation = new ConfigPath();
               cfgPathInformation.id      = idValue;
               cfgPathInformation.rootId  = Cns.getXmlAttribute( xmlFolderDescriptor, rootIdStr );
               cfgPathInformation.envVar  = Cns.getXmlAttribute( xmlFolderDescriptor, envVarStr );
               // The path is trimmed so that whitespace and line breaks from XML formatting do not
               // become part of it.
               cfgPathInformation.path    = xmlFolderDescriptor.InnerText.Trim();
               
               // Always true, because Trim never returns null. An empty element therefore goes to
               // endPathWithBackslash as "".
               if( cfgPathInformation.path != null ) // Make sure the path ends in a backslash...
                  Cns.endPathWithBackslash( ref cfgPathInformation.path );

               // See if this is an environment-variable-overridden path...
               if( cfgPathInformation.envVar != null )
                  cfgPathInformation.path = Cns.getPathEnvironmentVariable( cfgPathInformation.envVar, cfgPathInformation.path );

               cfgPathInformation.type    = Cns.getXmlAttribute( xmlFolderDescriptor, typeStr );
               cfgPathInformation.info    = Cns.getXmlAttribute( xmlFolderDescriptor, infoStr );
               folderList.Add( idValue, cfgPathInformation );
               }// if xmlFolderDescriptor available...
            }// for each folder xmlnode entry

         // Derive full paths for the folder list members; also verify that the
         // folder referenced in the descriptor actually exists, and store the
         // last modification time for the folder, so that, if a folder gets
         // changed, we can check that and reload it, for example, if we want
         // our program to always reload the current theme as necessary.
         for( count = 0; count < folderList.Count; count++ )
            {
            ConfigPath cfgDescriptor = folderList.Values[ count ];
            // If no rootId is present, then the full path is the same as the path...
            if( cfgDescriptor.rootId == null )
               cfgDescriptor.fullPath = cfgDescriptor.path;
            else
               {
               // Otherwise, spool down through the list to find the full path...
               string rootPath = getRootPath( cfgDescriptor.rootId, true );
               
               // See if getRootPath found a valid root path...
               if( rootPath == null )
                  return false;

               cfgDescriptor.fullPath = rootPath + cfgDescriptor.path;
               }// else;

            // fullPath is set on both branches above; the null test is defensive.
            cfgDescriptor.exists = ( cfgDescriptor.fullPath == null ) ? false : Directory.Exists( cfgDescriptor.fullPath );

            // Get the last modification time for the specified folder...
            cfgDescriptor.lastModUtc = cfgDescriptor.exists ? Directory.GetLastWriteTimeUtc( cfgDescriptor.fullPath ) : DateTime.MinValue;
            }

         return true;
         }// loadFoldersElement


      /// <summary>
      /// loadFilesElement - This method handles the task of loading
      /// the configuration file <Files> element.
      /// </summary>
      private bool loadFilesElement( XmlNodeList files )
         {
         if( files == null )
            return true;

         // Allocate a list of the correct size so we don't have to add
         // members to the list one by one.
         if( fileList == null )
            fileList = new SortedList<string, ConfigPath>( files.Count, StringComparer.CurrentCulture );

         // Process the <file> elements from the configuration file...
         for( int count = 0; count < files.Count; count++ )
            {
            XmlNode  xmlFileDescriptor = files[ count ];

            // Get the 'id' attribute value to use as the name for
            // each file name...
            string   idValue = Cns.getXmlAttribute( xmlFileDescriptor, idStr );
            if( idValue == null )
               {
               Cns.ReportError( "In configuration file, no ID found for <file> element #" + count + "." );
               return false;
               }

            // Make sure duplicates are not used...
            if( fileList.IndexOfKey( idValue ) >= 0 )
               {
               Cns.ReportError( "In configuration file, duplicate file ID found: <file id=\"" + idValue + "\">." );
               return false;
               }// if

            // Store the file path information...
            ConfigPath cfgPathInformation = new ConfigPath();
            cfgPathInformation.id      = idValue;

            // Sleazoid way to see if this is an environment variable override...
            cfgPathInformation.envVar  = Cns.getXmlAttribute( xmlFileDescriptor, envVarStr );
            if( cfgPathInformation.envVar != null )
               cfgPathInformation.path    = Cns.getStringEnvironmentVariable( cfgPathInformation.envVar, cfgPathInformation.path );

            if( cfgPathInformation.path == null )
               cfgPathInformation.path = xmlFileDescriptor.InnerText.Trim();

            cfgPathInformation.type    = Cns.getXmlAttribute( xmlFileDescriptor, typeStr );
            cfgPathInformation.info    = Cns.getXmlAttribute( xmlFileDescriptor, infoStr );
            cfgPathInformation.rootId  = Cns.getXmlAttribute( xmlFileDescriptor, rootIdStr );

            // Now we need to set up the full path name -- (if rootId is non-null, then
            // recursively get its path stuff, and construct the full path here).

            // If no rootId is present, then the full path is the same as the path...
            if( cfgPathInformation.rootId == null )
               cfgPathInformation.fullPath = cfgPathInformation.path;
            else
               {
               // Otherwise, spool down through the list to find the full path...
               string rootPath = getRootPath( cfgPathInformation.rootId, false );
               
               // See if getRootPath found a valid root path...
               if( rootPath == null )
                  return false;

               // Otherwise, construct the stuff...
               cfgPathInformation.fullPath = rootPath + cfgPathInformation.path;
               }// else

            // Uses File.Exists, so a rooted path that names a directory counts as not existing.
            cfgPathInformation.exists = ( cfgPathInformation.fullPath == null ) ? false : File.Exists( cfgPathInformation.fullPath );
            cfgPathInformation.lastModUtc = cfgPathInformation.exists ? File.GetLastWriteTimeUtc( cfgPathInformation.fullPath ) : DateTime.MinValue;
            fileList.Add( idValue, cfgPathInformation );
            }// for each file file element

         return true;
         }// loadFilesElement


      /// <summary>
      /// loadStringsElement - This method handles the task of loading
      /// the configuration file <Strings> element.
      /// </summary>
      private bool loadStringsElement( XmlNodeList strings )
         {
         if( strings == null )
            return true;

         // Allocate a list of the correct size so we don't have to add
         // members to the list one by one.
         if( stringList == null )
            stringList = new SortedList<string, ConfigString>( strings.Count, StringComparer.CurrentCulture );

         // Process the <string> elements from the configuration file...
         for( int count = 0; count < strings.Count; count++ )
            {
            XmlNode  xmlStringDescriptor = strings[ count ];

            // Get the 'id' attribute value to use as the name for
            // each string...
            string   idValue = Cns.getXmlAttribute( xmlStringDescriptor, idStr );
                        
            if( idValue == null )
               {
               Cns.ReportError( "Configuration-file string #" + count + " has no ID associated with it." );
               return false;
               }

            // Make sure duplicates are not used...
            if( stringList.IndexOfKey( idValue ) >= 0 )
               {
               Cns.ReportError( "Configuration-file string id='" + idValue + "' is used more than once." );
               return false;
               }// if

            ConfigString cfgString = new ConfigString();
            cfgString.id   = idValue;
            cfgString.type = Cns.getXmlAttribute( xmlStringDescriptor, typeStr );
            cfgString.info = Cns.getXmlAttribute( xmlStringDescriptor, infoStr );
            // InnerText is never null for an element, so the value is always the trimmed text,
            // possibly empty.
            cfgString.value = ( xmlStringDescriptor.InnerText == null ) ? null : xmlStringDescriptor.InnerText.Trim();
            stringList.Add( idValue, cfgString );
            }// for each string element

         return true;
         }// loadStringsElement

      /// <summary>
      /// loadIntsElement - This method handles the task of loading
      /// the configuration file <Ints> element.
      /// </summary>
      private bool loadIntsElement( XmlNodeList ints )
         {
         if( ints == null )
            return true;

         // Allocate a list of the correct size so we don't have to add
         // members to the list one by one.
         if( intList == null )
            intList = new SortedList<string, ConfigInt>( ints.Count, StringComparer.CurrentCulture );

         // Process the <int> elements from the configuration file...
         for( int count = 0; count < ints.Count; count++ )
            {
            XmlNode  xmlIntDescriptor = ints[ count ];

            // Get the 'id' attribute value to use as the name for
            // each int...
            string   idValue = Cns.getXmlAttribute( xmlIntDescriptor, idStr );
                        
            if( idValue == null )
               {
               Cns.ReportError( "Int #" + count + " has no ID associated with it." );
               return false;
               }

            // Make sure duplicates are not used...
            if( intList.IndexOfKey( idValue ) >= 0 )
               {
               Cns.ReportError( "Configuration-file int id='" + idValue + "' is used more than once." );
               return false;
               }// if

            ConfigInt intDescriptor = new ConfigInt();
            intDescriptor.id   = idValue;
            intDescriptor.type = Cns.getXmlAttribute( xmlIntDescriptor, typeStr );
            intDescriptor.info = Cns.getXmlAttribute( xmlIntDescriptor, infoStr );
            // Leading and trailing whitespace is removed before parsing. For example " 42 " parses
            // as 42.
            string numberAsText = xmlIntDescriptor.InnerText.Trim();
            if( numberAsText == null || numberAsText.Length < 1 )
               intDescriptor.value = 0;
            else
               {
               // Int32.TryParse uses the current culture. Values outside Int32, such as
               // 3000000000, fail and stop the load.
               if( !Int32.TryParse( numberAsText, out intDescriptor.value ) )
                  {
                  Cns.ReportError( "Int #" + count + " was not parsable as an integer." );
                  return false;
                  }
               }
            intList.Add( idValue, intDescriptor );
            }// for each int element

         return true;
         }// loadIntsElement

      /// <summary>
      /// loadFloatsElement - This method handles the task of loading
      /// the configuration file <Floats> element.
      /// </summary>
      private bool loadFloatsElement( XmlNodeList floats )
         {
         if( floats == null )
            return true;

         // Allocate a list of the correct size so we don't have to add
         // members to the list one by one.
         if( floatList == null )
            floatList = new SortedList<string, ConfigFloat>( floats.Count, StringComparer.CurrentCulture );

         // Process the <float> elements from the configuration file...
         for( int count = 0; count < floats.Count; count++ )
            {
            XmlNode  xmlFloatDescriptor = floats[ count ];

            // Get the 'id' attribute value to use as the name for
            // each float...
            string   idValue = Cns.getXmlAttribute( xmlFloatDescriptor, idStr );
                        
            if( idValue == null )
               {
               Cns.ReportError( "Float #" + count + " has no ID associated with it." );
               return false;
               }

            // Make sure duplicates are not used...
            if( floatList.IndexOfKey( idValue ) >= 0 )
               {
               Cns.ReportError( "Configuration-file float id='" + idValue + "' is used more than once." );
               return false;
               }// if

            ConfigFloat floatDescriptor = new ConfigFloat();
            floatDescriptor.id   = idValue;
            floatDescriptor.type = Cns.getXmlAttribute( xmlFloatDescriptor, typeStr );
            floatDescriptor.info = Cns.getXmlAttribute( xmlFloatDescriptor, infoStr );
            string numberAsText = xmlFloatDescriptor.InnerText.Trim();
            // An empty field yields zero...
            if( numberAsText == null || numberAsText.Length < 1 )
               floatDescriptor.value = 0;
            else
               {
               // Parsed in the invariant culture, so "1.5" reads the same on every machine.
               if( !Double.TryParse( numberAsText, NumberStyles.Float, CultureInfo.InvariantCulture, out floatDescriptor.value ) )
                  {
                  Cns.ReportError( "Float with id='" + idValue + "' was not parsable as a floating-point number." );
                  return false;
                  }
               }
            floatList.Add( idValue, floatDescriptor );
            }// for each float element

         return true;
         }// loadFloatsElement

      /// <summary>
      /// loadCmdArgsElement - This method handles loading the <cmdArgs> element
      /// from the config file -- which enables command-line arguments to be
      /// supplied by the config file rather than the command line itself.
      /// </summary>
      private bool loadCmdArgsElement( XmlNodeList cmdArgList )
         {
         // When no CommandLine was passed in, <cmdArg> elements are ignored and not reported as
         // errors.
         if( cmdArgList == null || cmdLn == null )
            return true;

         return cmdLn.parseConfigArgs( cmdArgList );
         }// loadCmdArgsElement
      }// ConfigFile
   }
