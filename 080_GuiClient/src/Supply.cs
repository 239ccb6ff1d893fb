/*
 * Provides two startup helpers for the GUI client. ClientEnvironment picks the display language
 * and collects assembly paths from command-line flags. NodeDetector has a native helper library
 * search for nodes, then polls it on a timer, keeps the current set of nodes and reports each node
 * that appears or disappears to a callback on the thread pool. The poll and Dispose both hold
 * _lockThis around their use of the native handle, so no poll can use a handle that Dispose has
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using garvito.ngp.Common.Logging;

namespace GuiClient
{
	public class ClientEnvironment
	{
		public readonly string Language;
		public readonly List<string> PreloadAssemblies;
		public readonly List<string> AssemblySearchPath;

		public ClientEnvironment(string application)
			: this(application, Environment.GetCommandLineArgs())
		{
		}


		public ClientEnvironment(string application, string[] args)
		{
			// A missing, empty or "default" setting falls back to the UI culture.
			if (string.IsNullOrEmpty(Properties.Settings.Default.Language) ||
				"default" == Properties.Settings.Default.Language)
			{
				this.Language = DefaultLanguage;
			}
			else
			{
				this.Language = Properties.Settings.Default.Language;
			}

			this.PreloadAssemblies = new List<string>();
			this.AssemblySearchPath = new List<string>();

			// Each argument is tested for --preload= first, then --search-path=; other arguments
			// are ignored. For example, "--preload=lib\a.dll" run from C:\app adds
			// C:\app\lib\a.dll.
			foreach (var argv in args)
			{
				bool ok = analyzePathArgv(argv, "--preload=", PreloadAssemblies) ||
				          analyzePathArgv(argv, "--search-path=", AssemblySearchPath);
			}

			Log.Info("New run");
			Log.Info("UI Culture: {0}", System.Globalization.CultureInfo.CurrentUICulture.ToString());
			Log.Info("Culture: {0}", System.Globalization.CultureInfo.CurrentCulture.ToString());
		}


		static bool analyzePathArgv(string arg, string pattern, List<string> list)
		{
			if (!arg.StartsWith(pattern))
				return false;

			string s = arg.Substring(pattern.Length);
			if (!Path.IsPathRooted(s))
				s = Path.Combine(Environment.CurrentDirectory, s);

			list.Add(s);
			return true;
		}

		static string DefaultLanguage
		{
			get
			{
				// Takes the first two letters of the culture name, e.g. "en-US" gives "en".
				return System.Globalization.CultureInfo.CurrentUICulture.Name.Substring(0, 2);
			}
		}
	}

	public class NodeDetector : IDisposable
	{
		private const string DLL = "CorbaHelpers.dll";

		#region DLL

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr Querier_Create();

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern int Querier_Query_Ngp_Nodes(IntPtr querier);


		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr Querier_GetResults(IntPtr querier, out int count);

		[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
		private static extern void Querier_Destroy(IntPtr querier);

		#endregion

		private IntPtr _querier = IntPtr.Zero;
		private Timer _timer;
		private bool _destroyed;
		private Dictionary<string, Node> _nodes = new Dictionary<string, Node>();
		/// <summary>
		/// Guards _nodes, _destroyed and the native handle, and also serves as the monitor that
		/// GetNodes waits on.
		/// </summary>
		private object _lockThis = new object();
		private NodeEventHandler _handler;

		public delegate void NodeEventHandler(Node node, bool dead);

		public NodeDetector(NodeEventHandler handler)
		{
			_handler = handler;
			_querier = Querier_Create();
			if (_querier == IntPtr.Zero)
			{
				_timer = new Timer((object state) =>
				{
					Process(IntPtr.Zero, 0);
				});

				return;
			}

			// Starts the native query once; the timer then collects results, first after 500 ms
			// and then every 5 s.
			Querier_Query_Ngp_Nodes(_querier);

			_timer = new Timer((object state) =>
			{
				int count;
				IntPtr rawData;
				lock (_lockThis)
				{
					if (_destroyed)
						return;
					// The native call stays inside the lock so that Dispose cannot destroy the
					// querier during the call.
					rawData = Querier_GetResults(_querier, out count);
				}
				Process(rawData, count);
			});

			_timer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(5000));
		}

		public Dictionary<string, Node> Nodes
		{
			get
			{
				lock (_lockThis)
					return new Dictionary<string, Node>(_nodes);
			}
		}

		/// <summary>
		/// Waits only when no nodes are known yet. Process pulses after every poll, so the wait can
		/// end early and still return an empty copy.
		/// </summary>
		public Dictionary<string, Node> GetNodes(TimeSpan delayIfEmpty)
		{
			lock (_lockThis)
			{
				if (_nodes.Count == 0)
					Monitor.Wait(_lockThis, delayIfEmpty);
				return new Dictionary<string, Node>(_nodes);
			}
		}

		/// <summary>
		/// Compares each poll with the known set. For example, if {A, B} are known and the poll
		/// returns B and C, then C is added and reported alive, and A is removed and reported dead.
		/// </summary>
		private void Process(IntPtr rawData, int count)
		{
			string[] results;
			Convert(rawData, count, out results);

			lock (_lockThis)
			{
				Dictionary<string, Node> missing = new Dictionary<string, Node>(_nodes);
				foreach (var txt in results)
				{
					Node node;
					Parse(txt, out node);
					// Lines without a node= token are skipped.
					if (node.Name == null)
						continue;

					missing.Remove(node.Name);

					if (_nodes.ContainsKey(node.Name))
						continue;

					_nodes.Add(node.Name, node);

					Notify(node, false);
				}

				foreach (var node in missing.Values)
				{
					_nodes.Remove(node.Name);
					Notify(node, true);
				}

				Monitor.PulseAll(_lockThis);
			}
		}

		public class Node
		{
			public string Name;
			public string Domain;
			public string Endpoints;
			public string NativeBLEndpoints;
		}

		/// <summary>
		/// The handler runs on the thread pool, so it never runs inside _lockThis. Process already
		/// holds the lock, and taking it again here succeeds because Monitor locks are reentrant.
		/// </summary>
		private void Notify(Node node, bool dead)
		{
			lock (_lockThis)
			{
				var handler = _handler;
				if (handler == null) return;
				ThreadPool.QueueUserWorkItem((object state) => { handler(node, dead); });
			}
		}

		/// <summary>
		/// Splits the line on whitespace into key=value tokens and drops tokens without '='. For
		/// example, "node=n1 domain=d" sets Name to n1 and Domain to d; missing keys stay null.
		/// </summary>
		private static void Parse(string txt, out Node node)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (var tok in txt.Split())
			{
				var kv = tok.Split('=');
				if (kv.Length < 2)
					continue;
				values[kv[0]] = kv[1];
			}

			node = new Node();
			values.TryGetValue("node", out node.Name);
			values.TryGetValue("domain", out node.Domain);
			values.TryGetValue("endpoints", out node.Endpoints);
			values.TryGetValue("bl-endpoints", out node.NativeBLEndpoints);
		}

		/// <summary>
		/// Takes ownership of the native memory: each string and the pointer array are freed here
		/// with FreeCoTaskMem, so each batch of results can be converted only once.
		/// </summary>
		static private void Convert(IntPtr unmanagedStrArray, int strCount, out string[] result)
		{
			result = new string[strCount];
			if (strCount == 0 || unmanagedStrArray == IntPtr.Zero)
				return;

			IntPtr[] pointers = new IntPtr[strCount];
			Marshal.Copy(unmanagedStrArray, pointers, 0, strCount);

			for (int i = 0; i < strCount; ++i)
			{
				result[i] = Marshal.PtrToStringAnsi(pointers[i]);
				Marshal.FreeCoTaskMem(pointers[i]);
			}

			Marshal.FreeCoTaskMem(unmanagedStrArray);
		}

		/// <summary>
		/// The _destroyed flag makes repeated calls harmless. Setting it under the lock makes any
		/// later timer callback return before it touches the destroyed handle.
		/// </summary>
		public void Dispose()
		{
			lock (_lockThis)
			{
				if (_destroyed)
					return;

				_timer.Dispose();
				_timer = null;

				if (IntPtr.Zero != _querier)
					Querier_Destroy(_querier);

				_querier = IntPtr.Zero;
				_destroyed = true;
			}
		}
	}
}
