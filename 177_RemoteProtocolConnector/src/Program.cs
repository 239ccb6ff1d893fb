/*
 * Starts the Windows Forms application with visual styles and GDI text rendering as the default,
 * and runs Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace RemoteProtocolConnector {
    static class Program {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
