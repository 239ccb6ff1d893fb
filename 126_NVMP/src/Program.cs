/*
 * Entry point: connects to a server at the address and port given on the command line, defaulting
 * to localhost and the default port. It gathers all cameras and the VMDA databases of every host,
 * then runs the main window with them. Exceptions escaping setup or the window loop are shown in a
 * message box, and the connection is disposed once the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;

namespace NVMP
{
   static class Program
   {
      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static void Main( string[] argv )
      {
         Utils.InitLogger( "MonitorPrototype.log", Utils.ELogLevel.DEBUG );

         string address = "localhost";
         if ( argv.Length > 0 )
         {
            address = argv[ 0 ];
         }

         int port = Utils.DEFAULT_TAO_MAIN_PORT;
         if ( argv.Length > 1 )
         {
            // Parsed before the try block, so a non-numeric port throws outside the message-box
            // handler.
            port = int.Parse( argv[ 1 ] );
         }

         IRoot system = null;

         try
         {
            system = new Root( address, port );

            List< ICamera > sources    = new List< ICamera >( system.Domain.Cameras );
            List< IVmdaDatabase > dbs  = new List< IVmdaDatabase >();

            foreach ( IHost host in system.Domain.Hosts )
            {
                dbs.AddRange( host.VmdaDatabases );
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new FormMain( address, port, sources, dbs, system ) );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( ex.ToString(), "An exception occured in MonitorPrototype",
               MessageBoxButtons.OK, MessageBoxIcon.Error );
         }
         finally
         {
            // Still null if the Root constructor threw, leaving nothing to release.
            if ( system != null )
               system.Dispose();
         }
      }
   }
}
