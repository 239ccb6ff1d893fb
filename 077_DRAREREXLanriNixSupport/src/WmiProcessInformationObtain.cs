  /*
   * Reads the running processes from WMI's Win32_Process class and turns each one into a
   * ProcessInformation. OnPartialObtain is raised per process as it is read, so a view can fill in
   * before the whole list is ready. After a full pass that was not cancelled, the program's own
   * processes get display names. Processes started with --ngp-node-name pass their node name to
   * their direct children, and host processes are renamed from their --object-id argument with the
   * node name as prefix. A cancelled call returns an empty list, while query failures are logged
   * and whatever was read is returned.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Management;
  using System.Text.RegularExpressions;
  using System.Threading;
  using DRAREREX.Framework.BaseUtils;
  using DRAREREX.Framework.BaseUtils.Logging;
  using DRAREREX.Framework.Utility;
  using Support;
  
  namespace DRAREREX.LanriNix.Support
  {
      public class WmiProcessInformationObtain : IProcessInformationObtain
      {

          private const string NATIVE_SERVER_HOST_NAME = "AppHost.exe";
          private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<WmiProcessInformationObtain>();
          
          /// <summary>
          /// Both patterns capture everything after the argument's equals sign up to the next
          /// whitespace.
          /// </summary>
          private static readonly Regex _nodeNameRegex = new Regex("--ngp-node-name=(?<node>\\S+)", RegexOptions.Compiled);
          private static readonly Regex _objIdRegex = new Regex("--object-id=(?<objId>\\S+)", RegexOptions.Compiled);

          public event DataEventHandler<ProcessInformation> OnPartialObtain;

          public IEnumerable<ProcessInformation> Obtain(bool showOnlyObvetixProcesses, CancellationToken token = default(CancellationToken))
          {
              var result = new List<ProcessInformation>();
              try
              {
                  var queryString = "SELECT Handle, ExecutablePath, Name, CommandLine, ProcessId, ParentProcessId," + 
                      " WorkingSetSize, VirtualSize, ReadTransferCount, WriteTransferCount," + 
                      "UserModeTime, KernelModeTime FROM Win32_Process WHERE ProcessId > 0";
                  
                  // Restricts the query to the host, main program and configurator executables by
                  // exact name; without this filter every process except id 0 is read.
                  if (showOnlyObvetixProcesses)
                  {
                      var processNameFilter = $"(Name = \"{NATIVE_SERVER_HOST_NAME}\" OR Name = \"{GlobalConsts.MainProgramFileName}\" OR Name = \"{GlobalConsts.ConfiguratorProgramFileName}\")";
                      queryString += $" AND {processNameFilter}";
                  }
                  
                  using (var mos = new ManagementObjectSearcher(queryString))
                  {
                      var moc = mos.Get();
                      
                      // Cancellation is checked after the query and before each object, so it
                      // stops the enumeration early.
                      if (token.IsCancellationRequested) { return Enumerable.Empty<ProcessInformation>(); };
                      
                      foreach (ManagementObject mo in moc)
                      {
                          if (token.IsCancellationRequested) { break; };
                          
                          try
                          {
                              var processInfo = getBaseProcessInfo(mo);
                              
                              result.Add(processInfo);
  
                              // Raised through CallHelper for each process before the list is
                              // returned. An error while reading one process skips only that
                              // process.
                              CallHelper.AsyncInvoke(() => CallHelper.Call(this, OnPartialObtain, processInfo), false);
                          }
                          catch (Exception ex)
                          {
                              Log.Debug(ex, $"Can't get information for {mo}");
                          }
                      }
                  }
                  
                  // Naming needs the complete list, because children are matched to parents across
                  // it, so it runs only when the pass was not cancelled.
                  if (!token.IsCancellationRequested)
                  {
                      updateProcessInfoForObvetixProcesses(result);
                  }
              }
              catch (ManagementException ex)
              {
                  Log.Debug(ex, "Can't get information.");
              }
              catch (Exception ex)
              {
                  Log.Warn(ex, "Obtain information failed.");
              }
              return token.IsCancellationRequested ? Enumerable.Empty<ProcessInformation>() : result;
          }
  
          /// <summary>
          /// Node names are spread to children before renaming, because setObvetixProcessName reads
          /// NodeName to build the prefix.
          /// </summary>
          private void updateProcessInfoForObvetixProcesses(List<ProcessInformation> processInfoList)
          {
              var obvetixProcesses = processInfoList.Where(info => info.IsObvetixProcess).ToList();
              var parentNodeProcesses = identifyParentNodeProcesses(obvetixProcesses);
              
              foreach (var nodeProcess in parentNodeProcesses)
              {
                  setNodeNameForChildren(nodeProcess, obvetixProcesses);
              }
              
              obvetixProcesses.ForEach(setObvetixProcessName);
          }
  
          private List<ProcessInformation> identifyParentNodeProcesses(List<ProcessInformation> processInfoList)
          {
              var parentNodeProcesses = new List<ProcessInformation>();
              
              processInfoList.ForEach(info =>
              {
                  // CommandLine is never null here, because getPropertySafely returns an empty
                  // string for a missing value.
                  var nodeMatch = _nodeNameRegex.Match(info.CommandLine);
                  if (!nodeMatch.Success)
                      return;
                  
                  info.NodeName = nodeMatch.Groups["node"].Value;
                  parentNodeProcesses.Add(info);
              });
  
              return parentNodeProcesses;
          }
  
          /// <summary>
          /// Only direct children get the node name; grandchildren are not followed, and the parent
          /// keeps the name parsed from its own command line.
          /// </summary>
          private void setNodeNameForChildren(ProcessInformation parentNodeProcess, List<ProcessInformation> processInfoList)
          {
              processInfoList
                  .Where(info => info.ParentProcessId == parentNodeProcess.ProcessId)
                  .ForEach(child => child.NodeName = parentNodeProcess.NodeName);
          }
          
          /// <summary>
          /// The checks run in order and the first match wins. A host process with
          /// --object-id=a.b.c under node N1 becomes N1.b.c. The part up to the first dot is
          /// dropped unless the dot is the first character, and the prefix is added only when a
          /// node name is set. A host without --object-id keeps its executable name.
          /// </summary>
          private static void setObvetixProcessName(ProcessInformation info)
          {
              if (info.Name.Contains("IntellectX"))
              {
                  info.Name = "IntellectX";
                  return;
              }
  
              if (info.Name.Contains("Configurator"))
              {
                  info.Name = "Configurator";
                  return;
              }
              
              if (!info.Name.Contains(NATIVE_SERVER_HOST_NAME))
                  return;
              
              var objectIdMatch = _objIdRegex.Match(info.CommandLine);
              if (!objectIdMatch.Success)
                  return;
              
              info.Name = objectIdMatch.Groups["objId"].Value;
              var infoIndex = info.Name.IndexOf('.');
              if (infoIndex > 0)
              {
                  info.Name = info.Name.Substring(infoIndex + 1);
              }
              if (!string.IsNullOrEmpty(info.NodeName))
              {
                  info.Name = $"{info.NodeName}.{info.Name}";
              }
          }
          
          /// <summary>
          /// InvokeMethod writes GetOwner's output parameters back into the array, user at index 0
          /// and domain at index 1. Memory sizes go from bytes to whole MB and transfer counts to
          /// whole KB by integer division, so 1,572,864 bytes becomes 1 MB. A missing numeric
          /// property yields an empty string, which UInt64.Parse rejects, so the caller skips that
          /// process.
          /// </summary>
          private static ProcessInformation getBaseProcessInfo(ManagementObject mo)
          {
              var owner = new string[2];
              mo.InvokeMethod("GetOwner", (object[]) owner);
              var processName = getPropertySafely(mo, "Name");
              return new ProcessInformation
              {
                  Name = processName,
                  IsObvetixProcess = isObvetixProcess(processName),
                  CommandLine = getPropertySafely(mo, "CommandLine"),
                  ProcessId = getPropertySafely(mo, "ProcessId"),
                  ParentProcessId = getPropertySafely(mo, "ParentProcessId"),
                  WorkingSetSize = UInt64.Parse(getPropertySafely(mo, "WorkingSetSize")) / 1024 / 1024,
                  VirtualSize = UInt64.Parse(getPropertySafely(mo, "VirtualSize")) / 1024 / 1024,
                  ReadTransferCount = UInt64.Parse(getPropertySafely(mo, "ReadTransferCount")) / 1024,
                  WriteTransferCount = UInt64.Parse(getPropertySafely(mo, "WriteTransferCount")) / 1024 ,
                  UserModeTime = UInt64.Parse(getPropertySafely(mo, "UserModeTime")),
                  KernelModeTime = UInt64.Parse(getPropertySafely(mo, "KernelModeTime")),
                  SamplingTime = DateTime.Now,
                  OwnerDomain = owner[1],
                  OwnerName = owner[0]
              };
          }
  
          /// <summary>
          /// Case-sensitive substring tests, so any name that contains one of the executable names
          /// also counts.
          /// </summary>
          private static bool isObvetixProcess(string name)
          {
              return name.Contains(NATIVE_SERVER_HOST_NAME) || 
                     name.Contains(GlobalConsts.MainProgramFileName) ||
                     name.Contains(GlobalConsts.ConfiguratorProgramFileName);
          }
          
          /// <summary>
          /// Returns an empty string both for a null value and for a read error; a read error is
          /// also logged as a warning.
          /// </summary>
          private static string getPropertySafely(ManagementObject mo, string name)
          {
              try
              {
                  var value = mo[name];
                  if (value != null)
                  {
                      return value.ToString();
                  }
              }
              catch (Exception ex)
              {
                  Log.Warn(ex, "Trying to read " + name + " property got error");
              }
              return string.Empty;
          }
      }
  }
