/*
 * Holds the options the CommandLine library parses from the program arguments, each bound by its
 * Option attribute. The monitor, REST port and timer options check their values in their setters
 * and throw on bad input, so a wrong value stops parsing instead of reaching
 * ApplicationEnvironment.
 */
using System;
using CommandLine;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix.CommandLine
{
	public class UiCmdOptions : IConnectionCmdOptions
	{
		private int _startMonitorIndex;
		private int _restApiPort;
		private int _animationTimerInterval;

		/// <summary>
		/// Every field and property is an int, bool, bool? or string, so the copy shares no mutable
		/// state with the original.
		/// </summary>
		public UiCmdOptions ShallowCopy()
		{
			return (UiCmdOptions)MemberwiseClone();
		}

		[Option]
		public string Login { get; set; }

		[Option]
		public string Password { get; set; }

		[Option]
		public string Server { get; set; }

		[Option("safe")]
		public bool SafeMode { get; set; }

		[Option("monitor", HelpText = "Parameter for starting multiple instances of application on choosed monitor. Values: 0, 1, 2 .... Default: 0.")]
		public int StartMonitorIndex
		{
			get
			{
				return _startMonitorIndex;
			}
			set
			{
				// Zero is allowed and means no monitor was asked for, because
				// ApplicationEnvironment treats only values above zero as started with the monitor
				// parameter.
				if (value < 0)
					throw new Exception($"Illegal value '{value}'");

				_startMonitorIndex = value;
			}
		}

		[Option("rest_api_port", HelpText = "Parameter for starting REST API service.")]
		public int RestApiPort
		{
			get
			{
				return _restApiPort;
			}
			set
			{
				// Accepts 0 to 65535, so 70000 or -1 throws; 0 is kept here and
				// ApplicationEnvironment replaces it with its default port 8888.
				if (value < ushort.MinValue || value > ushort.MaxValue)
					throw new Exception($"Illegal value '{value}': min={ushort.MinValue}, max={ushort.MaxValue}");

				_restApiPort = value;
			}
		}

		[Option("timer_interval")]
		public int AnimationTimerInterval
		{
			get
			{
				return _animationTimerInterval;
			}
			set
			{
				if (value < 0)
					throw new Exception($"Illegal value '{value}'");

				_animationTimerInterval = value;
			}
		}

		[Option("statistics_port")]
		public int StatisticsPort { get; set; }

		[Option("external")]
		public bool ExternalSetup { get; set; }

		[Option("culture_name")]
		public string CultureName { get; set; }

		[Option("test_mode", Hidden = true)]
		public bool TestMode { get; set; }

		[Option("log_level")]
		public string LogLevel { get; set; }

		/// <summary>
		/// Nullable so that leaving the option out keeps the stored UI setting; runApplication
		/// overrides it only when a value is given.
		/// </summary>
		[Option("full_screen")]
		public bool? FullScreen { get; set; }
	}
}
