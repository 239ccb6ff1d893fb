namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Shutdown;

    /// <summary>
    /// Contract for the server login window. It extends ISynchronizeInvoke so callers can marshal
    /// updates onto the form's UI thread from background connection work.
    /// </summary>
    public interface IConnectionForm : IForm, IWin32Window, ISynchronizeInvoke
    {
        #region Properties

        /// <summary>
        /// Gets or sets selected host names.
        /// </summary>
        IList<ConnectionNode> SelectedHosts { get; set; }

        /// <summary>
        /// Gets cluster nodes.
        /// </summary>
        IReadOnlyList<ConnectionNode> ClusterNodes { get; }

        /// <summary>
        /// Gets or sets username.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Gets or sets password.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Gets or sets password save flag.
        /// </summary>
        bool RememberPassword { get; set; }

        /// <summary>
        /// Gets or sets Allow Remember Password operation.
        /// </summary>
        bool AllowRememberPassword { get; set; }

        /// <summary>
        /// True when the form is being used to confirm a supervisor rather than to log in normally.
        /// </summary>
        bool IsSupervisorConfirmation { get; set; }

        /// <summary>
        /// Lets the presenter enable or disable the connect button directly, for example while a
        /// connection attempt is running.
        /// </summary>
        bool IsButtonConnectEnabled { get; set; }

        /// <summary>
        /// Lets the presenter enable or disable the cancel button independently of the connect
        /// button.
        /// </summary>
        bool IsButtonCancelEnabled { get; set; }

        /// <summary>
        /// Gets or sets a start position.
        /// </summary>
        FormStartPosition StartPosition { get; set; }
        
        /// <summary>
        /// Gets or sets can be closed value.
        /// </summary>
        bool CanBeClosed { get; set; }
        
        /// <summary>
        /// Gets or sets location of form.
        /// </summary>
        Point Location { get; set; }

        /// <summary>
        /// Gets or sets size of form.
        /// </summary>
        Size Size { get; set; }

        /// <summary>
        /// Gets or sets form cursor.
        /// </summary>
        Cursor Cursor { get; set; }

        /// <summary>
        /// Version text shown on the form.
        /// </summary>
        string Version { get; set; }

        #endregion

        #region Event Signature

        /// <summary>
        /// Trigger if form has been shown.
        /// </summary>
        event EventHandler FormShown;

        /// <summary>
        /// Trigger if user clicked on the connect button.
        /// </summary>
        event EventHandler ConnectClicked;

        /// <summary>
        /// Trigger if user clicked on the cancel button.
        /// </summary>
        event DataEventHandler<ShutdownChoices> CancelClicked;

        /// <summary>
        /// Trigger if form has been closed.
        /// </summary>
        event FormClosedEventHandler FormClosed;

        /// <summary>
        /// Trigger if set cluster mode enabled.
        /// </summary>
        event EventHandler DiscoveryCluster;

        /// <summary>
        /// Fired when changed one or more poxy settings.
        /// </summary>
        event EventHandler ProxySettingsChanged;

        /// <summary>
        /// Raised when the host name entered by the user changes.
        /// </summary>
        event EventHandler HostnameChanged;

        #endregion

        /// <summary>
        /// Gets server name.
        /// </summary>
        string HostName { get; }

        /// <summary>
        /// Gets cluster server name.
        /// </summary>
        string ClusterNodeName { get; }

        #region Control Enabled Control Methods

        /// <summary>
        /// Sets username, password and host-select box to read-only.
        /// </summary>
        void SetFormEnabled(bool isReadOnly);

        #endregion

        #region Add Host Name Widget Items

        /// <summary>
        /// Add hostnames to widget.
        /// </summary>
        /// <param name="hostNames">Host name collection.</param>
        void AddHostCollection(IEnumerable<ConnectionNode> hostNames);

        /// <summary>
        /// Adds preferred hosts to the host list, in addition to the collection passed to
        /// AddHostCollection.
        /// </summary>
        void AddPreferredHosts(IEnumerable<ConnectionNode> prefHosts);

        /// <summary>
        /// Fills the cluster node list and selects the node whose name matches selectedNode.
        /// </summary>
        void AddClusterNodeCollection(IEnumerable<ConnectionNode> nodes, string selectedNode);

        #endregion

        /// <summary>
        /// Write-only flag that tells the form a cluster discovery is in progress.
        /// </summary>
        bool ClusterDiscovering { set; }

        /// <summary>
        /// Show loading text for connection progress.
        /// </summary>
        /// <param name="txt">Text.</param>
        void ShowLoadingProgressText(string txt);

        /// <summary>
        /// Hide connection progress loading text.
        /// </summary>
        void HideLoadingProgressText();

        /// <summary>
        /// Replaces the cancel button caption.
        /// </summary>
        void SetCancelButtonText(string cancelTxt);

        /// <summary>
        /// Moves the named host to the top of the host list.
        /// </summary>
        void MoveHostToFirstIndex(string hostName);
    
        /// <summary>
        /// Switches the form into the two-factor input state. Reset2FAState leaves that state
        /// again.
        /// </summary>
        void PrepareFor2FA();

        void Reset2FAState();

        /// <summary>
        /// Shows the given control in place of the connection inputs so the user can change
        /// credentials. SwitchToConnection goes back.
        /// </summary>
        void SwitchToChangeCredentials(Control control);

        void SwitchToConnection();

        /// <summary>
        /// Hides the typed password characters again.
        /// </summary>
        void MaskPasswordInput();

        void ClearPasswordControl();

        /// <summary>
        /// Controls whether the button that reveals the password letters is shown.
        /// </summary>
        bool ShowPasswordLettersButton { get; set; }
    }
}
