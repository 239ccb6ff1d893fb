/*
 * Builds the small actions run before and after a step, and reads and rewrites log levels and
 * rolling settings in three kinds of store. CmdActionFabric returns a do-nothing action when no
 * command is given and otherwise wraps the command text. Every configurator follows one pattern: a
 * public method of the LogConfigurator base calls a Do* override, which loads the store afresh,
 * changes it and saves it, so no parsed state is kept between calls. The log4net variant edits an
 * XML config file, the infra variants edit --debug-level arguments in an XML dictionary or in a
 * registry value, and LogLevelHelpers translates level names in both directions.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Xml.Serialization;

namespace DRAREREX.Application.LogRotateService
{
  /// <summary>Emulates process executing by code</summary>
  public class CodeAction : ICmdAction
  {
    /// <summary>
    /// Used only in the error log message written when the wrapped code throws.
    /// </summary>
    private readonly string _displayName;
    private readonly Action _codeAction;
    /// <summary>Constructor</summary>
    /// <param name="displayName">Name of command process to be emulated</param>
    /// <param name="codeAction">Code to be invoked instead of process start</param>
    public CodeAction(string displayName, Action codeAction)
    {
      _codeAction = codeAction;
      _displayName = displayName;
    }
    /// <inheritdoc/>
    public bool Exec()
    {
      // Any exception from the delegate is caught and logged with the display name, and Exec
      // returns false, so callers see the failure as a result rather than an exception; a null
      // delegate lands here too, as its Invoke throws NullReferenceException.
      try
      {
        _codeAction.Invoke();
      }
      catch (Exception e)
      {
        Log.Error(e, "CodeAction '{0}' fails:", _displayName);
        return false;
      }
      return true;
    }
  }

  /// <summary>Do no command action (just a dummy)</summary>
  public class CmdActionDummy : ICmdAction
  {
    /// <summary>
    /// Only ever logged, with "&lt;Noname&gt;" substituted when it is null or empty.
    /// </summary>
    private readonly string _displayName;
    /// <summary> Constructor</summary>
    /// <param name="displayName">Name of command process to be emulated</param>
    /// <remarks>Just autologs action call
    /// </remarks>
    public CmdActionDummy(string displayName)
    {
      _displayName = displayName;
    }
    /// <inheritdoc/>
    public bool Exec()
    {
      // Always succeeds; the call is logged at Info level so the skipped step still shows in the
      // log.
      Log.Info("CmdActionDummy.Exec called for '{0}'",
        !String.IsNullOrEmpty(_displayName) ? _displayName : "<Noname>");
      return true;
    }
  }

  /// <summary>Provides factory methods for makeing CmdAction per process automatically
  /// depending on config file per process</summary>
  /// <term>Factory</term>
  /// <description>fabric for creating objects
  /// (<see href="http://en.wikipedia.org/wiki/Factory_method_pattern">wiki</see>)
  /// </description>
  /// <term>Factory method</term>
  /// <description>"Creates Objects" concept from Design Patterns
  /// (<see href="http://en.wikipedia.org/wiki/Design_Patterns">wiki</see>)
  /// </description>
  public static class CmdActionFabric
  {
    /// <summary>
    /// The name "before" is passed on to the dummy's log message or to ProcessRunner.
    /// </summary>
    public static ICmdAction MakeProcessBefore(string cmd)
    {
      return makeProcessRunner("before", cmd);
    }

    public static ICmdAction MakeProcessAfter(string cmd)
    {
      return makeProcessRunner("after", cmd);
    }

    /// <summary>
    /// A null or empty command yields a dummy action that logs and returns true, so a missing
    /// command is not an error; any other text goes to ProcessRunner unchanged.
    /// </summary>
    private static ICmdAction makeProcessRunner(string displayName, string cmd)
    {
      if (String.IsNullOrEmpty(cmd))
        return MakeDummyAction(displayName);
      return new ProcessRunner(displayName, cmd);
    }

    public static ICmdAction MakeCodeAction(string displayName, Action codeAction)
    {
      return new CodeAction(displayName, codeAction);
    }

    public static ICmdAction MakeDummyAction(string displayName)
    {
      return new CmdActionDummy(displayName);
    }
  }

  /// <summary> 
  /// Configures (read and write) log settings tool for .NET applications (not native TS). 
  ///           You can use only config files that exist NOWADAYS!
  /// </summary>
  public class DonNetAppLogConfigurator : Log4NetLogConfigurator
  {
    /// <summary>
    /// Root under which the log4net section is searched, giving paths such as
    /// /configuration/log4net/root/level.
    /// </summary>
    private const string X_PATH_BASE = "/configuration";

    public DonNetAppLogConfigurator(string applicationFileName)
     : base(getConfigFilePath(applicationFileName), X_PATH_BASE)
    { }

    /// <summary>
    /// returns path to config file for this log configurator (UI, LogRotate services)
    /// </summary>
    /// <param name="applicationFileName"> Application dll-file name </param>
    /// <returns>Configuration file path</returns>
    private static string getConfigFilePath(string applicationFileName)
    {
      // Example: for application file "App.exe" the result is "<application bin
      // dir>\App.exe.config", the directory coming from
      // LogRotateServiceUtils.GetApplicationHomeDir.
      return Path.Combine(LogRotateServiceUtils.GetApplicationHomeDir(applicationFileName), applicationFileName + ".config");
    }
  }

  public abstract class InfraLogConfigurator : LogConfigurator
  {
    /// <summary>
    /// Matches the whole --debug-level=VALUE argument together with the whitespace around it,
    /// ignoring case; group 1 is the value, which can be empty because \w* allows zero characters.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex _regex =
      new System.Text.RegularExpressions.Regex(@"\s*--debug-level=(\w*)\s*", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

    private static readonly String _debugLevelKey = "--debug-level";
    /// <summary>
    /// Appended when a level is rewritten; the leading space separates it from the remaining
    /// arguments.
    /// </summary>
    private static readonly String _debugLevelFormat = " " + _debugLevelKey + "={0}";

    protected InfraLogConfigurator(string configFilePath)
      : base(configFilePath)
    { }

    /// <summary>
    /// A string without the argument is returned unchanged, so a level is never added where none
    /// was set. Otherwise every occurrence is removed and a single one appended at the end.
    /// Example: "-a --debug-level=info -b" with Debug becomes "-a -b" after Replace and Trim, then
    /// "-a -b --debug-level=DEBUG".
    /// </summary>
    protected static string ChangeLogLevelIfItPresentInString(string inStr, ELogLevel newLogLevel)
    {
      string result = inStr;
      if (_regex.IsMatch(inStr))
      {
        var removedArgInStr = _regex.Replace(inStr, " ").Trim();
        result = removedArgInStr + String.Format(_debugLevelFormat, LogLevelHelpers.EnumToInfraLevels(newLogLevel));
      }
      return result;
    }

    /// <summary>
    /// Returns Unsupported when the argument is absent or appears more than once; a single
    /// occurrence is translated through InfraToEnumLevels, which throws on a value not in the level
    /// table.
    /// </summary>
    protected static ELogLevel GetLogLevelFromString(string str)
    {
      var m = ShouldBeNoOrOneMatch(_regex, str);
      return m != System.Text.RegularExpressions.Match.Empty
        ? LogLevelHelpers.InfraToEnumLevels(m.Groups[1].Value)
        : ELogLevel.Unsupported;
    }
  }

  /// <summary>
  /// Keeps the infra log level inside the --debug-level arguments of an XML dictionary file;
  /// rolling settings are not stored there, so those operations only log and report Dummy.
  /// </summary>
  public class InfraDictLocalLogConfigurator : InfraLogConfigurator
  {
    public InfraDictLocalLogConfigurator(string productInstallDir)
      : base(GetConfigFilePath(productInstallDir))
    { }

    protected override ELogLevel DoReadLogLevel()
    {
      // Each argv carrying a level contributes one, and AggregateLogLevels reduces them to one
      // level only when all agree. Example: DEBUG, DEBUG and INFO give Unsupported, and no argv
      // with a level also gives Unsupported.
      var config = LoadConfig();
      var logLevels = new System.Collections.Generic.List<ELogLevel>();
      ForEachArgvInItemNode(config, (argvNode) =>
      {
        var logLevel = GetLogLevelFromString(argvNode.InnerText);
        if( logLevel != ELogLevel.Unsupported )
        {
          logLevels.Add(logLevel);
        }
      });
      return LogLevelHelpers.AggregateLogLevels(logLevels);
    }
    protected override void DoSetLogLevel(ELogLevel logLevel)
    {
      // All argv texts are rewritten in memory and the file is saved once at the end; texts
      // without the argument stay as they are.
      var config = LoadConfig();
      ForEachArgvInItemNode(config, (argvNode) =>
      {
        argvNode.InnerText = ChangeLogLevelIfItPresentInString(argvNode.InnerText, logLevel);
      });
      SaveConfig(config);
    }

    protected override LogRollingSettings DoGetRollingSettings()
    {
      Log.Debug("Server side logs don't support rotating yet.");
      // Dummy counts as equal to any non-empty settings in PropetyWiseEquals and is dropped by
      // AllModulesRollingSettings, so this store never affects the common rolling values.
      return LogRollingSettings.Dummy;
    }

    protected override void DoSetMaxSizeRollBackups(int maxSizeRollBackups)
    {
      Log.Debug("Server side logs don't support rotating yet.");
    }
    protected override void DoSetMaxFileSize(int maxFileSize)
    {
      Log.Debug("Server side logs don't support rotating yet.");
    }

    private static string GetConfigFilePath(string productInstallDir)
    {
      // Example: "<install dir>" gives "<install dir>\Dictionary.local\infra.dictionary".
      return Path.Combine(productInstallDir, "Dictionary.local", "infra.dictionary");
    }

    // infra dictionary have 2 similar argpv lists. Loglevel must be changed in both.
    private static void ForEachArgvInItemNode(LogXmlConfig config, Action<System.Xml.XmlNode> action)
    {
      // The hostprocesses node must exist, since SelectNodes is called on it without a null check;
      // each item's argv child is passed to the action as found.
      var hostProcessesNode = config.xmlDocument.DocumentElement.SelectSingleNode("/boost_serialization/dictionary/hostprocesses");
      var hostprocesses = hostProcessesNode.SelectNodes("child::item");
      foreach (System.Xml.XmlNode item in hostprocesses)
      {
        var argvNode = item.SelectSingleNode("child::argv");
        action.Invoke(argvNode);
      }
      hostProcessesNode = config.xmlDocument.DocumentElement.SelectSingleNode("/boost_serialization/dictionary/coreservices");
      // Unlike hostprocesses, the coreservices node is optional and is checked for null before its
      // items are selected.
      if (hostProcessesNode != null)
        hostprocesses = hostProcessesNode.SelectNodes("child::item");
      foreach (System.Xml.XmlNode item in hostprocesses)
      {
        var argvNode = item.SelectSingleNode("child::argv");
        action.Invoke(argvNode);
      }
    }

    private LogXmlConfig LoadConfig()
    {
      var xmlDocument = new System.Xml.XmlDocument();
      // Parsed afresh on every call; nothing is cached between a read and a write.
      xmlDocument.Load(_configFilePath);
      return new LogXmlConfig() { xmlDocument = xmlDocument };
    }
    private void SaveConfig(LogXmlConfig config)
    {
      // Indenting with an empty indent string puts each element on its own line without leading
      // spaces, and UTF8Encoding(false) writes no byte order mark.
      var settings =
        new System.Xml.XmlWriterSettings()
        {
          Indent = true,
          IndentChars = string.Empty,
          Encoding = new System.Text.UTF8Encoding(false)
        };

      // The using block disposes the writer, which flushes and releases the file before SaveConfig
      // returns.
      using (var writer = System.Xml.XmlWriter.Create(_configFilePath, settings))
      {
        config.xmlDocument.Save(writer);
      }
    }

    private struct LogXmlConfig
    {
      public System.Xml.XmlDocument xmlDocument;
    }
  }

  /// <summary>
  /// Keeps the infra log level in a --debug-level argument inside a service options string held in
  /// the Windows registry; rolling settings are ignored.
  /// </summary>
  public class InfraRegistryLogConfigurator : InfraLogConfigurator
  {
    public InfraRegistryLogConfigurator()
      : base(GetConfigFilePath())
    { }

    protected override ELogLevel DoReadLogLevel()
    {
      var serviceOpts = GetServiceOpts();
      // Zero or several --debug-level arguments give Unsupported.
      return GetLogLevelFromString(serviceOpts);
    }
    protected override void DoSetLogLevel(ELogLevel logLevel)
    {
      var serviceOpts = GetServiceOpts();
      // An options string without a --debug-level argument is written back unchanged.
      serviceOpts = ChangeLogLevelIfItPresentInString(serviceOpts, logLevel);
      SetServiceOpts(serviceOpts);
    }

    protected override LogRollingSettings DoGetRollingSettings()
    {
      return LogRollingSettings.Dummy;
    }
    /// <summary>
    /// Rolling changes sent here are accepted and discarded without any message.
    /// </summary>
    protected override void DoSetMaxSizeRollBackups(int maxSizeRollBackups)
    { }
    protected override void DoSetMaxFileSize(int maxFileSize)
    { }

    private static string GetConfigFilePath()
    {
      // Not a file path: this text only labels the registry key in log messages, exception texts
      // and ToString.
      return "[Windows Registry: '" + DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.NGP_REGKEY.FullPath + "']";
    }
    private string GetServiceOpts()
    {
      // A missing or empty value is treated as an error rather than as Unsupported, so both
      // reading and setting the level fail on it.
      var result = DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.GetNGPNTServiceOpts();
      if( String.IsNullOrEmpty(result) )
        Guard.ThrowException<Exception>("'NTServiceOpts' in the '" + _configFilePath + "' is absent or empty");
      return result;
    }
    private void SetServiceOpts(string serviceOpts)
    {
      DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.SetNGPNTServiceOpts(serviceOpts);
    }
  }

  /// <summary>
  /// Base class that configures (read and write) LOGGING TOOL log settings (ex. log4net, infra)
  ///  and contains common methods implementations
  /// </summary>
  public abstract class Log4NetLogConfigurator : LogConfigurator
  {
    /// <summary>
    /// Written after the size number and stripped by length when the size is read back.
    /// </summary>
    private const string FILE_SIZE_UNITS = "MB";

    /// <summary>
    /// XPath prefix put before every lookup; derived classes pass the element that encloses the
    /// log4net section.
    /// </summary>
    private readonly string _xPathBase;

    /// <summary> Constructor </summary>
    public Log4NetLogConfigurator(string configFilePath, string xPathBase)
     : base(configFilePath)
    {
      _xPathBase = xPathBase;
    }

    /// <inheritdoc/>
    protected override ELogLevel DoReadLogLevel()
    {
      // Reads the value attribute of root/level; a name outside the known set makes
      // Log4NetToEnumLevels throw, which GetLogLevel logs and rethrows.
      return LogLevelHelpers.Log4NetToEnumLevels(LoadConfig().logLevelAttr.Value);
    }

    /// <inheritdoc/>
    protected override void DoSetLogLevel(ELogLevel logLevel)
    {
      var config = LoadConfig();
      config.logLevelAttr.Value = LogLevelHelpers.EnumToLog4NetLevels(logLevel);
      SaveConfig(config);
    }

    /// <inheritdoc/>
    protected override LogRollingSettings DoGetRollingSettings()
    {
      var config = LoadConfig();
      var strFileZizeDim = config.maxFileSizeAttr.Value;

      // The size text loses as many trailing characters as FILE_SIZE_UNITS has, without checking
      // what they are. Example: "10MB" gives "10" and then 10. Convert.ToUInt16 throws for text
      // that is not a whole number from 0 to 65535.
      return
        new LogRollingSettings()
        {
          BackupFilesCount = Convert.ToUInt16(
            config.backupFilesCountAttr.Value),
          MaxFileSize = Convert.ToUInt16(
            strFileZizeDim.Substring(0, strFileZizeDim.Length - FILE_SIZE_UNITS.Length))
        };
    }

    /// <inheritdoc/>
    protected override void DoSetMaxSizeRollBackups(int maxSizeRollBackups)
    {
      var config = LoadConfig();
      // Each setter loads, edits one attribute and saves the whole document, so SetRollingSettings
      // with both changes writes the file twice.
      config.backupFilesCountAttr.Value = maxSizeRollBackups.ToString();
      SaveConfig(config);
    }

    /// <inheritdoc/>
    protected override void DoSetMaxFileSize(int maxFileSize)
    {
      var config = LoadConfig();
      // Example: 10 is stored as "10MB".
      config.maxFileSizeAttr.Value = String.Format("{0}{1}", maxFileSize, FILE_SIZE_UNITS);
      SaveConfig(config);
    }

    /// <summary>
    /// Exactly one RollingFileAppender is required, so a config with none or several fails before
    /// any attribute is read. The level, maxSizeRollBackups and maximumFileSize nodes are expected
    /// to exist, each with a value attribute.
    /// </summary>
    protected LogXmlConfig LoadConfig()
    {
      var xmlDocument = new System.Xml.XmlDocument();
      xmlDocument.Load(_configFilePath);
      
      var rollingFileAppenderCollections =
        xmlDocument.DocumentElement.SelectNodes(_xPathBase + "/log4net/appender[@name='RollingFileAppender']");

      if (rollingFileAppenderCollections.Count != 1)
      {
        Guard.ThrowException<Exception>(String.Format("Found {0} 'RollingFileAppender' in '{1}' while it must be exactly 1.",
          rollingFileAppenderCollections.Count, _configFilePath));
      }

      var rollingFileAppender = rollingFileAppenderCollections[0];
      return
        new LogXmlConfig()
        {
          xmlDocument = xmlDocument,
          logLevelAttr =
            xmlDocument.DocumentElement.SelectSingleNode(_xPathBase + "/log4net/root/level").Attributes["value"],
          backupFilesCountAttr = rollingFileAppender.SelectSingleNode("maxSizeRollBackups").Attributes["value"],
          maxFileSizeAttr = rollingFileAppender.SelectSingleNode("maximumFileSize").Attributes["value"]
        };
    }
    protected void SaveConfig(LogXmlConfig config)
    {
      // Writes the same document LoadConfig read, so attributes changed through LogXmlConfig are
      // saved together with the rest of the file.
      config.xmlDocument.Save(_configFilePath);
    }

    /// <summary>
    /// temporary structure containing all points to config xml fields
    /// </summary>
    protected struct LogXmlConfig
    {
      public System.Xml.XmlDocument xmlDocument;
      /// <summary>
      /// These attributes are live nodes of xmlDocument, so setting their Value edits the document
      /// that SaveConfig writes.
      /// </summary>
      public System.Xml.XmlAttribute logLevelAttr;
      public System.Xml.XmlAttribute backupFilesCountAttr;
      public System.Xml.XmlAttribute maxFileSizeAttr;
    }
  }

  /// <summary>
  /// helper class to convert:
  ///   * log4net & infra levels to ELogLevel
  ///   * ELogLevel to log4net & infra levels
  /// </summary>
  public static class LogLevelHelpers
  {
    /// <summary>
    /// One table serves both directions and both tools: names map to levels, and the reverse lookup
    /// takes the first entry holding a given level. Levels not listed, such as Unknown and
    /// Unsupported, have no name.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, ELogLevel> _logLevelsMap =
      new System.Collections.Generic.Dictionary<string, ELogLevel>
      {
        {"ALL", ELogLevel.Trace},
        {"DEBUG", ELogLevel.Debug},
        {"INFO", ELogLevel.Info},
        {"WARN", ELogLevel.Warning},
        {"ERROR", ELogLevel.Error},
        {"OFF", ELogLevel.None}
      };

    public static ELogLevel Log4NetToEnumLevels(string strLogLevel)
    {
      // Case is ignored through ToUpper; FATAL has no entry of its own and is read as Error, so
      // writing it back gives ERROR.
      string key = strLogLevel.ToUpper();

      if (key == "FATAL")
        return ELogLevel.Error;
      else
        if (!_logLevelsMap.ContainsKey(key))
        {
          string strMsg = StringResources.LogLevelHelpers_UnknownLogLevelFormat(strLogLevel);
          Log.Error(strMsg);
          throw new System.Collections.Generic.KeyNotFoundException(strMsg);
        }
        else
          return _logLevelsMap[key];
    }

    /// <summary>
    /// Same lookup as Log4NetToEnumLevels but without the FATAL case; an unknown name is logged and
    /// raises KeyNotFoundException.
    /// </summary>
    public static ELogLevel InfraToEnumLevels(string strLogLevel)
    {
      string key = strLogLevel.ToUpper();
      if (!_logLevelsMap.ContainsKey(key))
      {
        string strMsg = StringResources.LogLevelHelpers_UnknownLogLevelFormat(strLogLevel);
        Log.Error(strMsg);
        throw new System.Collections.Generic.KeyNotFoundException(strMsg);
      }
      else
        return _logLevelsMap[key];
    }

    public static string EnumToLog4NetLevels(ELogLevel logLevel)
    {
      // Log4net and infra share the same level names, so both go through one table.
      return EnumToInfraLevels(logLevel);
    }
    public static string EnumToInfraLevels(ELogLevel logLevel)
    {
      if (logLevel == ELogLevel.Unknown)
        Guard.ThrowException<Exception>("logLevel == ELogLevel.Unknown");

      // Example: Warning gives "WARN" and Trace gives "ALL". A level absent from the table makes
      // First throw InvalidOperationException.
      return _logLevelsMap.First(l => l.Value == logLevel).Key;
    }

    public static ELogLevel AggregateLogLevels(System.Collections.Generic.IEnumerable<ELogLevel> logLevels)
    {
      // Folds to the common level when all are equal and to Unsupported otherwise; empty input
      // becomes a single Unsupported. Example: Debug, Info, Debug turns into Unsupported at Info
      // and stays Unsupported, because Unsupported differs from the final Debug.
      return logLevels.DefaultIfEmpty(ELogLevel.Unsupported).Aggregate((acc, next) => acc == next ? acc : ELogLevel.Unsupported);
    }
  }
}
