using System;
using System.Collections.Generic;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;

namespace DRAREREX.Reporting.Utility
{
    /// <summary>
    /// Renders a report template with the named data sources the template reads (its data set, parameters,
    /// version, ...) into a document. The document stays usable after the renderer is disposed.
    /// </summary>
    public class ReportDocumentRenderer : IDisposable
    {
        public IReportSource RenderDocument(string template, IDictionary<string, object> dataSources)
        {
            return new RenderedReport(new Document(template, dataSources));
        }

        public void Dispose()
        {
        }

        private class RenderedReport : IReportSource
        {
            public RenderedReport(Document document)
            {
                Document = document;
            }

            public Document Document { get; private set; }
        }
    }
}
