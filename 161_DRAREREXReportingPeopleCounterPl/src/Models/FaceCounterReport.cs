  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using DRAREREX.Intellect.Analytics.Contract;
  using DRAREREX.Reporting.Plugin.Attributes;
  using DRAREREX.Reporting.Plugin.Templating;

  namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
  {
    /// <summary>
    ///   Kind of report - firserver
    /// </summary>
    [Obsolete]
    [ReportMetadata(Name = REPORT_NAME,
                    DisplayName = "FaceCounterReport", ResourceType = typeof(Resources))]
    [Serializable]
    public class FaceCounterReport : BaseFaceCounterReport
    {
        /// <summary>
        /// Must stay a compile-time constant because the ReportMetadata attribute takes it as its
        /// Name.
        /// </summary>
        public const string REPORT_NAME = "PeopleCounter/FaceCounterReport";

        /// <summary>
        /// Gets or sets the source descriptors.
        /// </summary>
        /// <value>
        /// The source descriptors.
        /// </value>
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        [TreeView("SourceDescriptorsDictionary")]
        public override IEnumerable<string> SourceDescriptors
        {
          // Overridden only to attach this report's list label and tree view; the value stays in
          // the base property.
          get { return base.SourceDescriptors; }
          set { base.SourceDescriptors = value; }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create the report.
        /// </summary>
        internal FaceCounterReport(IAnalyticsStorage storage) : base(storage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FaceCounterReport"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected FaceCounterReport(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Gets the name of the document subtitle.
        /// </summary>
        /// <returns>name of the document subtitle</returns>
        protected override string GetDocumentSubtitle()
        {
            // Same subtitle as FaceCounterByCameraReport, so the subtitle does not tell the two
            // apart.
            return Resources.FaceCounterSubtitle;
        }

        /// <summary>
        /// Gets the type of the source.
        /// </summary>
        /// <value>The type of the source.</value>
        protected override string SourceType
        {
            // Apart from the list label, this is what sets this report apart from
            // FaceCounterByCameraReport.
            get { return "FIRSERVER"; }
        }
    }
  }
