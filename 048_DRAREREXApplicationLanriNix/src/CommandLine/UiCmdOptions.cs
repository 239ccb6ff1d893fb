using CommandLine;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LanriNix.CommandLine
{
    using System;

    /// <summary>
    /// Available command-line arguments defenition. Extends connection specification from base class.
    /// </summary>
    public class UiCmdOptions : IConnectionCmdOptions
    {
        #region Private fields

        /// <summary>
        /// Backing fields let the setters reject out-of-range values.
        /// </summary>
        private int _startMonitorIndex;
        private int _restApiPort;
        private int _animationTimerInterval;

        #endregion //Private fields

        #region Helper members

        /// <summary>
        /// Make a local copy of UiCmdOptions instance
        /// </summary>
        /// <returns>Local copy of current instance</returns>
        public UiCmdOptions ShallowCopy()
        {
            // Reference-type members such as strings are shared with the copy, not duplicated.
            return (UiCmdOptions)this.MemberwiseClone();
        }
        #endregion Helper members

        #region Public properties

        /// <summary>
        /// <see cref="IConnectionCmdOptions.Login"/>
        /// </summary>
        [Option()]
        public string Login { get; set; }

        /// <summary>
        /// <see cref="IConnectionCmdOptions.Password"/>
        /// </summary>
        [Option()]
        public string Password { get; set; }

        /// <summary>
        /// <see cref="IConnectionCmdOptions.Server"/>
        /// </summary>
        [Option()]
        public string Server { get; set; }

        /// <summary>
        /// <see cref="UiCmdOptions.SafeMode" />
        /// </summary>
        [Option("safe")]
        public bool SafeMode { get; set; }

        /// <summary>
        /// Parameter for starting multiple instances of application on choosed monitor.
        /// <para />
        /// Values: 0, 1, 2 ....
        /// <para />
        /// Default: 0.
        /// </summary>
        [Option("monitor", HelpText = "Parameter for starting multiple instances of application on choosed monitor. "+
                                      "Values: 0, 1, 2 .... Default: 0.")]
        public int StartMonitorIndex
        {
            get { return _startMonitorIndex; }
            set
            {
                // Negative values throw; zero means no monitor was chosen.
                if(value < 0) throw new Exception(String.Format("Illegal value '{0}'", value));
                _startMonitorIndex = value;
            }
        }

        /// <summary>
        /// Parameter for starting REST API service. 
        /// </summary>
        [Option("rest_api_port", HelpText = "Parameter for starting REST API service.")]
        public int RestApiPort
        {
            get { return _restApiPort; }
            set
            {
                // Accepts 0 to 65535; zero makes the environment fall back to the default port.
                if (value < 0 || value > UInt16.MaxValue)
                    throw new Exception(String.Format("Illegal value '{0}': min={1}, max={2}", value, 0, UInt16.MaxValue));
                _restApiPort = value;
            }
        }

        /// <summary>
        /// Parameter for set the timer intervals of the application (see references of Timer class)
        /// Values: 0, 1, 2 ....
        /// Default: 0.
        /// </summary>
        [Option("timer_interval")]
        public int AnimationTimerInterval
        {
            get { return _animationTimerInterval; }
            set
            {
                // Negative intervals throw; zero is the default.
                if (value < 0) throw new Exception(String.Format("Illegal value '{0}'", value));
                _animationTimerInterval = value;
            }
        }

        /// <summary>
        /// Zero, the default, lets the port come from an environment variable instead.
        /// </summary>
        [Option("statistics_port")]
        public int StatisticsPort
        {
            get;
            set;
        }

        /// <summary>
        /// Requires administrator rights at start-up and adds "Ext" to the application name.
        /// </summary>
        [Option("external")]
        public bool ExternalSetup
        {
            get;
            set;
        }

        [Option("culture_name")]
        public string CultureName
        {
            get;
            set;
        }


        [Option("test_mode")]
        public bool TestMode
        {
            get;
            set;
        }
        #endregion // Public properties
    }
}
