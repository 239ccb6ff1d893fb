namespace DRAREREX.System.Video.Controls.Monitor.Board {
    /// <summary>
    /// Information container containing the state of the StatusBoardHeader.
    /// </summary>
    [global::System.Serializable]
    public class StatusBoardHeaderStyle : DRAREREX.System.Video.Contracts.Controls.Monitor.Board.IStatusBoardHeaderStyle {
        /// <summary>
        /// Gets or sets the 'RedStatusColor' property.
        /// </summary>
        /// <value>
        /// The 'RedStatusColor' property.
        /// </value>
        public global::System.Drawing.Color RedStatusColor { get; set; }

        /// <summary>
        /// Gets or sets the 'YellowStatusColor' property.
        /// </summary>
        /// <value>
        /// The 'YellowStatusColor' property.
        /// </value>
        public global::System.Drawing.Color YellowStatusColor { get; set; }

        /// <summary>
        /// Gets or sets the 'GreenStatusColor' property.
        /// </summary>
        /// <value>
        /// The 'GreenStatusColor' property.
        /// </value>
        public global::System.Drawing.Color GreenStatusColor { get; set; }
    }
}
