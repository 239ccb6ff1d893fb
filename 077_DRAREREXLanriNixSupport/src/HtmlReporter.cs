/*
 * Builds an HTML support report as an in-memory list of markup lines and writes it to a file.
 * Callers append in order: SetCaption opens the document and an outer table, then each section
 * uses AddTitle, BeginTable, one SetTablesValues call per key/value row and EndTable, and Finish
 * closes the body. Save writes the lines in the order they were added. Caption, titles, keys and
 * values are HTML-encoded, but nothing checks that the calls come in this order.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace DRAREREX.LanriNix.Support
{
    internal class HtmlReporter
    {
        /// <summary>
        /// Markup lines in append order; Clear empties the list so one instance can build a fresh
        /// report.
        /// </summary>
        protected List<string> lst = new List<string>();

        public void SetCaption(string caption)
        {
            string str = "<html><head><title>Support report</title></head><body bgcolor=FFFFFF>";
            lst.Add(str);
            lst.Add("<font face=arial color=000000>");
            lst.Add("<table border=0 width=100% cellspacing=0 cellpadding=5>");
            str = string.Format("<tr align=left><td><p><big><b>{0}</b></big></p><hr width=100%></td></tr>",
                                HttpUtility.HtmlEncode(caption));
            lst.Add(str);
        }

        public void AddTitle(string title)
        {
            string str = string.Format("<tr align=left><td><small>{0}</small><br></td></tr>",
                                       HttpUtility.HtmlEncode(title));
            lst.Add(str);
        }

        public void BeginTable()
        {
            string str = "<tr><td><table border=1 width=100% cellspacing=0 cellpadding=3 bgcolor=#F0F0F0>";
            lst.Add(str);
        }

        /// <summary>
        /// Each call adds one two-column row, with the key in bold in the left half.
        /// </summary>
        public void SetTablesValues(string key, string value)
        {
            string str = string.Format(
                "<tr valign=top><td width=50%><small><b>{0}</b></small></td><td><small>{1}</small></td></tr>",
                HttpUtility.HtmlEncode(key), HttpUtility.HtmlEncode(value));
            lst.Add(str);
        }

        public void EndTable()
        {
            string str = "</table></td></tr>";
            lst.Add(str);
        }

        public void Finish()
        {
            lst.Add("</font></body></html>");
        }

        public void Clear()
        {
            lst.Clear();
        }

        public void Save(string filename)
        {
            // FileMode.Create replaces any existing file of that name.
            using (var st = new FileStream(filename, FileMode.Create))
            {
                TextWriter w = new StreamWriter(st);
                foreach (string s in lst)
                {
                    w.WriteLine(s);
                }
                // Disposing the writer flushes its buffered text into the stream before the using
                // block closes the stream.
                w.Dispose();
            }
        }
    }
}
