/*
 * Holds the options that the CommandLine library fills from the Option attributes. The monitor,
 * REST port and timer setters throw when given a value out of range, so bad input fails while the
 * arguments are being parsed. The other options are stored without checks. ApplicationEnvironment
 * reads these values to derive the instance suffix, the port and the modes.
 */
using System;
using CommandLine;
using CommandLine.Text;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix.CommandLine
{
	public class UiCmdOptions : IConnectionCmdOptions
	{
		private int _startMonitorIndex;

		private int _restApiPort;

		private int _animationTimerInterval;

		[Option]
		public string Login { get; set; }

		[Option]
		public string Password { get; set; }

		[Option]
		public string Server { get; set; }

		[Option("safe")]
		public bool SafeMode { get; set; }

		/// <summary>
		/// Zero means no monitor parameter; ApplicationEnvironment treats only values above zero as
		/// a per-monitor instance.
		/// </summary>
		[Option("monitor", HelpText="Parameter for starting multiple instances of application on choosed monitor. Values: 0, 1, 2 .... Default: 0.")]
		public int StartMonitorIndex
		{
			get
			{
				return _startMonitorIndex;
			}
			set
			{
				if (value < 0)
				{
					throw new Exception($"Illegal value '{value}'");
				}
				_startMonitorIndex = value;
			}
		}

		/// <summary>
		/// Zero is accepted here and means the default port in ApplicationEnvironment; 65535 is the
		/// highest TCP port.
		/// </summary>
		[Option("rest_api_port", HelpText="Parameter for starting REST API service.")]
		public int RestApiPort
		{
			get
			{
				return _restApiPort;
			}
			set
			{
				if (value < 0 || value > 65535)
				{
					throw new Exception($"Illegal value '{value}': min=0, max=65535");
				}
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
				// Only negatives are rejected, so 0 passes through unchanged.
				if (value < 0)
				{
					throw new Exception($"Illegal value '{value}'");
				}
				_animationTimerInterval = value;
			}
		}

		/// <summary>
		/// Left at 0, this lets Program read the port from an environment variable instead.
		/// </summary>
		[Option("statistics_port")]
		public int StatisticsPort { get; set; }

		[Option("external")]
		public bool ExternalSetup { get; set; }

		[Option("culture_name")]
		public string CultureName { get; set; }

		[Option("test_mode")]
		public bool TestMode { get; set; }

		/// <summary>
		/// MemberwiseClone copies every field, including the three validated backing fields,
		/// without running the setters again.
		/// </summary>
		public UiCmdOptions ShallowCopy()
		{
			return (UiCmdOptions)MemberwiseClone();
		}
	}
}
