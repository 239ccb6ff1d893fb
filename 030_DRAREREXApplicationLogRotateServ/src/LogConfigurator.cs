/*
 * Defines the settings values that log configurators exchange and the base class they derive from.
 * LogRollingSettings carries a backup count and a maximum file size, plus Dummy and Empty markers
 * that change how comparisons behave, while LogRollingSettingsEquality holds per-field comparison
 * results that combine with & and |. The public methods of LogConfigurator log each call, delegate
 * to abstract Do* methods, and log and rethrow any failure along with the config path.
 * ShouldBeNoOrOneMatch is a shared helper that treats a repeated regex match as no match.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Application.LogRotateService
{
  /// <summary>
  /// Represents boolean tuple for series of boolean operations on log rolling settings
  /// </summary>
  public class LogRollingSettingsEquality
  {

    public bool BackupFilesCount { get; private set; }
    public bool MaxFileSize { get; private set; }

    public LogRollingSettingsEquality(bool backupFilesCount, bool maxFileSize)
    {
      BackupFilesCount = backupFilesCount;
      MaxFileSize = maxFileSize;
    }

    /// <summary>
    /// A new instance on each call; it is the neutral starting value when folding with &amp;.
    /// </summary>
    public static LogRollingSettingsEquality True { get { return new LogRollingSettingsEquality(true, true); } }

    /// <summary>
    /// Combines field by field, so each flag stays true only when it is true on both sides.
    /// </summary>
    public static LogRollingSettingsEquality operator &(LogRollingSettingsEquality x1, LogRollingSettingsEquality x2)
    { return new LogRollingSettingsEquality(x1.BackupFilesCount && x2.BackupFilesCount, x1.MaxFileSize && x2.MaxFileSize); }

    public static LogRollingSettingsEquality operator |(LogRollingSettingsEquality x1, LogRollingSettingsEquality x2)
    { return new LogRollingSettingsEquality(x1.BackupFilesCount || x2.BackupFilesCount, x1.MaxFileSize || x2.MaxFileSize); }

    public override string ToString()
    {
      return String.Format("<LogRollingSettingsEquality {0},{1}>",
        BackupFilesCount,
        MaxFileSize);
    }
  }

  /// <summary>Log roll settings as DTO</summary>
  [System.Xml.Serialization.XmlRoot("LogRollingSettings")]
  public class LogRollingSettings : IEquatable<LogRollingSettings>
  {
    /// <summary>
    /// Markers are set only through Empty and Dummy; they are private, so they cannot be set from
    /// outside.
    /// </summary>
    private bool _isEmpty = false;
    private bool _isDummy = false;

    /// <summary>
    /// Both properties build a new object each time, so the markers are tested with IsDummy and
    /// IsNullOrEmpty rather than by reference.
    /// </summary>
    public static LogRollingSettings Dummy { get { return new LogRollingSettings() { _isDummy = true }; } }
    public static LogRollingSettings Empty { get { return new LogRollingSettings() { _isEmpty = true }; } }

    public static bool IsDummy(LogRollingSettings settings)
    {
      if (settings == null)
      {
        return false;
      }
      return settings._isDummy;
    }

    public static bool IsNullOrEmpty(LogRollingSettings settings)
    {
      if (settings == null)
      {
        return true;
      }
      return settings._isEmpty;
    }

    public int BackupFilesCount = 0; // [0..20]
    public int MaxFileSize = 0; // in mb

    /// <summary>
    /// Empty or null on either side wins and gives false for both fields; failing that, Dummy on
    /// either side gives true for both; only two ordinary objects are compared value by value.
    /// Example: {5,10} against {5,20} gives (true, false).
    /// </summary>
    public LogRollingSettingsEquality PropetyWiseEquals(LogRollingSettings other)
    {
      bool backupFilesCountEqual, maxFileSizeEqual;
      if (IsNullOrEmpty(this) || IsNullOrEmpty(other))
      {
        backupFilesCountEqual = maxFileSizeEqual = false;
      }
      else if (IsDummy(this) || IsDummy(other))
      {
        backupFilesCountEqual = maxFileSizeEqual = true;
      }
      else
      {
        backupFilesCountEqual = BackupFilesCount == other.BackupFilesCount;
        maxFileSizeEqual = MaxFileSize == other.MaxFileSize;
      }
      return new LogRollingSettingsEquality(backupFilesCountEqual, maxFileSizeEqual);
    }


    public override bool Equals(object obj)
    {
      return Equals(obj as LogRollingSettings);
    }
    /// <summary>
    /// Unlike PropetyWiseEquals, Dummy gets no special case here and compares by its zero fields;
    /// null or Empty on either side is never equal, not even to itself.
    /// </summary>
    public bool Equals(LogRollingSettings other)
    {
      if (IsNullOrEmpty(this) || IsNullOrEmpty(other))
      {
        return false;
      }
      else if (BackupFilesCount == other.BackupFilesCount &&
        MaxFileSize == other.MaxFileSize)
      {
        return true;
      }
      return false;
    }
    public override int GetHashCode()
    {
      // Equal objects under Equals are never Empty, so they share _isEmpty and therefore the hash.
      return HashCodeUtility.GetHashForObjects(_isEmpty, BackupFilesCount, MaxFileSize);
    }

    public override string ToString()
    {
      return String.Format("<LogRollingSettings {0},{1},{2},{3}>",
        _isDummy,
        _isEmpty,
        BackupFilesCount, MaxFileSize);
    }
  }


  /// <summary>
  /// Handles Log settings (as DTO)
  /// </summary>
  public abstract class LogConfigurator : ILogConfigurator
  {
    /// <summary>
    /// Path of the edited store, or for the registry variant a label for it; used in logs, error
    /// messages and ToString.
    /// </summary>
    protected readonly string _configFilePath;

    public LogConfigurator(string configFilePath)
    {
      _configFilePath = configFilePath;
      Log.Debug("New LogConfigurator with configFilePath='{0}'", configFilePath);
    }

    /// <summary> gets log level from a log config file </summary>
    public ELogLevel GetLogLevel()
    {
      // Failures are logged with the path and rethrown, so callers still see the exception.
      try
      {
        ELogLevel val = DoReadLogLevel();
        Log.Debug("[GetLogLevel] {0}: {1}", this, val);
        return val;
      }
      catch (Exception e)
      {
        Log.Error(e, "Cann't read loglevel from '{0}'", _configFilePath);
        throw e;
      }
    }
    /// <summary> sets log level to a log config file </summary>
    public void SetLogLevel(ELogLevel logLevel)
    {
      try
      {
        Log.Debug("[SetLogLevel] {0}: {1}", this, logLevel);
        DoSetLogLevel(logLevel);
      }
      catch (Exception e)
      {
        Log.Error(e, "Cann't set loglevel '{0}' for '{1}'", logLevel, _configFilePath);
        throw e;
      }
    }

    protected abstract ELogLevel DoReadLogLevel();
    protected abstract void DoSetLogLevel(ELogLevel logLevel);

    public LogRollingSettings GetRollingSettings()
    {
      try
      {
        LogRollingSettings val = DoGetRollingSettings();
        Log.Debug("[GetRollingSettings] {0}: {1}", this, val);
        return val;
      }
      catch (Exception e)
      {
        Log.Error(e, "Cann't get current log rolling settings from '{0}'", _configFilePath);
        throw e;
      }
    }
    /// <summary>
    /// Only fields with HasChanges are written, the backup count first and the size second; a
    /// change made before a later failure is not undone here.
    /// </summary>
    public void SetRollingSettings(LogClientRollingSettingsChanges clientSettingsChanges)
    {
      Log.Debug("[SetRollingSettings] {0}: {1}", this, clientSettingsChanges);
      try
      {
        if (clientSettingsChanges.ClientLogBackupsMaxNum.HasChanges)
        {
          DoSetMaxSizeRollBackups(clientSettingsChanges.ClientLogBackupsMaxNum.Value);
        }
        if (clientSettingsChanges.ClientLogsMaxSize.HasChanges)
        {
          DoSetMaxFileSize(clientSettingsChanges.ClientLogsMaxSize.Value);
        }
      }
      catch (Exception e)
      {
        Log.Error(e, "Cann't set new log rolling settings {0} for '{1}'", clientSettingsChanges, _configFilePath);
        throw e;
      }
    }

    protected abstract LogRollingSettings DoGetRollingSettings();
    protected abstract void DoSetMaxSizeRollBackups(int maxSizeRollBackups);
    protected abstract void DoSetMaxFileSize(int maxFileSize);

    public override string ToString()
    {
      return "<" + TypeShortName + " '" + _configFilePath + "'>";
    }
    private string _typeShortName = string.Empty;
    private string TypeShortName
    {
      get
      {
        // The name is computed once and cached. Example:
        // "DRAREREX.Application.LogRotateService.InfraRegistryLogConfigurator" gives
        // "InfraRegistryLogConfigurator".
        if (string.IsNullOrEmpty(_typeShortName))
        {
          _typeShortName = this.GetType().ToString();
          string[] parts = _typeShortName.Split('.');
          if (parts.Length > 0)
            _typeShortName = parts[parts.Length - 1];
        }
        return _typeShortName;
      }
    }

    /// <summary>
    /// Several matches are logged as an error and, like no match, reported as Match.Empty, so
    /// callers treat an ambiguous setting as absent. Example: "--debug-level=info
    /// --debug-level=warn" yields Match.Empty.
    /// </summary>
    protected static System.Text.RegularExpressions.Match ShouldBeNoOrOneMatch(
      System.Text.RegularExpressions.Regex regex, string strToMatch)
    {
      var m = regex.Matches(strToMatch);
      if (m.Count > 1)
      {
        Log.Error("More than one match of '{0}' in the '{1}'",regex.ToString(), strToMatch);
        return System.Text.RegularExpressions.Match.Empty;
      }
      else if (m.Count == 0)
        return System.Text.RegularExpressions.Match.Empty;
      else
        return m[0];
    }
  }
}
