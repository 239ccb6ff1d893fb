/*
 * Console harness that creates a business-layer root and prints the free hosts, the domain's
 * hosts, cameras and PTZ preset counts, then reacts to key presses. S attaches one Handler per
 * camera name to the camera's detector events and to its zone's alert state changes, U detaches
 * them, A dumps each zone's active alerts and H reprints the help. Handler prints what it receives
 * and moves alerts through review: a New alert gets BeginAlertReview and an UnderReview alert gets
 * CompleteAlertReview with Simultaneous severity. Q leaves the loop, after which the root is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;

namespace garvito.ngp.BusinessLayer.Test
{
    /// <summary>
    /// Subscriber object whose prefix (the camera name in Main) tags each line it prints.
    /// </summary>
    class Handler
    {
        private String _prefix;

        public Handler( String prefix )
        {
            this._prefix = prefix;
        }
          
        public void OnDetectorEvent( object sender, DetectorEventArgs e )
        {
            Console.WriteLine( "Detector event: {0}", this._prefix );

            DumpDetectorEvent( "\t+ ", e );
        }

        /// <summary>
        /// Runs the whole review on the thread that raised the event: it waits one second, begins
        /// review, waits another second and completes it, so the raiser is held for at least two
        /// seconds. It relies on the sender being the IZone that raised the alert.
        /// </summary>
        public void OnAlertRaised( object sender, AlertEventArgs ea )
        {

            Console.WriteLine( "Alert event: {0}: RAISED ALERT", this._prefix );

            DumpAlert( "\t= ", ea.Alert );

         IZone zone = sender as IZone;

         Thread.Sleep( 1000 );

            zone.BeginAlertReview( ea.Alert.Id );

            Thread.Sleep( 1000 );

            zone.CompleteAlertReview( ea.Alert.Id, AlertSeverity.Simultaneous );

        }

        /// <summary>
        /// Picks the next review step from the alert's current state and queues it to the thread
        /// pool after a one-second delay, so the event handler returns without waiting for the zone
        /// call. Each step that changes the state raises this event again, and states other than
        /// New and UnderReview, such as Complete, queue nothing, which ends the chain.
        /// </summary>
        public void OnAlertChanged( object sender, AlertEventArgs ea )
        {
            Console.WriteLine( "Alert event: {0}: ALERT STATE CHANGED", this._prefix );

            DumpAlert( "\t- ", ea.Alert );

            IZone zone = sender as IZone;

            WaitCallback asyncCallback = null;

            switch ( ea.Alert.State ) {
                case AlertState.New:

                    // The lambda captures zone and ea and reads them only when it runs on the pool
                    // thread.
                    asyncCallback = ( o ) => {

                        Thread.Sleep( 1000 );

                        zone.BeginAlertReview( ea.Alert.Id );
                    };

                    break;

                case AlertState.UnderReview:

                    asyncCallback = ( o ) => {

                        Thread.Sleep( 1000 );

                        zone.CompleteAlertReview( ea.Alert.Id, AlertSeverity.Simultaneous );
                    };

                    break;

            }

            // asyncCallback is still null here for any state the switch does not handle.
            if ( asyncCallback != null )
                ThreadPool.QueueUserWorkItem( asyncCallback );

        }

        /// <summary>
        /// Prints id, state and timestamp, then only the Rectangle details, with coordinates to
        /// three decimals; other detail kinds produce no output, and null Details prints a single
        /// line instead.
        /// </summary>
        public static void DumpDetectorEvent( String prefix, DetectorEventArgs e )
        {

            Console.WriteLine( prefix + "event id: {0}", e.EventID );

            Console.WriteLine( prefix + "state: {0}", e.State );

            Console.WriteLine( prefix + "generated at: {0}", e.Timestamp );

            if ( e.Details != null ) {
                foreach ( DetectorEventDetails.Detail d in e.Details ) {

                    if ( d is DetectorEventDetails.Rectangle ) {

                        DetectorEventDetails.Rectangle rd = (DetectorEventDetails.Rectangle)d;

                        Console.WriteLine( prefix + "\trect #{0}: ({1:0.000};{2:0.000})-({3:0.000};{4:0.000})", rd.Index, rd.Left, rd.Top, rd.Right, rd.Bottom );
                    }
                }
            }
            else
                Console.WriteLine( prefix + "contains no details" );

        }

        /// <summary>
        /// Prints the alert's own fields, then its detector event indented one tab further than the
        /// alert lines.
        /// </summary>
        public static void DumpAlert( String prefix, IAlert a )
        {

            Console.WriteLine( prefix + "alert ID: {0}", a.Id );

            Console.WriteLine( prefix + "raised at {0}", a.RaisedAt );

            Console.WriteLine( prefix + "initiated by: {0} <{1}> ", a.InitiatorType, a.Initiator );

            Console.WriteLine( prefix + "state is: {0}", a.State );

            DumpDetectorEvent( prefix + "\t", a.DetectorEvent );

            // The reviewer is printed only for UnderReview and Complete; New alerts show no review
            // lines.
            switch ( a.State ) {

                case AlertState.UnderReview:
                    Console.WriteLine( prefix + "is being reviewed by: {0}", a.Reviewer );
                    break;
                case AlertState.Complete:
                    Console.WriteLine( prefix + "classified as {0} at {1} by {2}", a.Severity, a.ClassifiedAt, a.Reviewer );
                    Console.WriteLine( prefix + "inspected at {0} by {1}", a.ClassifiedAt, a.Reviewer );
                    break;
            }
        }
    }
    class Program
    {
        static void WriteHelp()
        {
            Console.WriteLine( "PRESS 'H' TO DISPLAY THIS HELP MESSAGE" );
            Console.WriteLine( "PRESS 'Q' TO TERMINATE" );
            Console.WriteLine( "PRESS 'A' TO DUMP ACTIVE ALERTS" );
            Console.WriteLine( "PRESS 'S' TO SUBSCRIBE TO REALTIME EVENTS" );
            Console.WriteLine( "PRESS 'U' TO UNSUBSCRIBE FROM REALTIME EVENTS" );
            Console.WriteLine( "PRESS 'R' TO RETRIEVE ALL ALERTS WITHIN 48 HOURS" );
            Console.WriteLine( "PRESS 'E' TO RETRIEVE ALL EVENTS WITHIN 48 HOURS" );
        }

        static void Main( string[] args )
        {

            // The trace level is passed as the third argument (no log file); the root owns the domain and is
            // disposed after the key loop ends.
            var root = Root.CreateRoot( "", 0, "TRACE", "" );
            

            // The query is deferred, so HostStatuses is read when the foreach below enumerates it.
            var freeHosts = from x in root.Domain.HostStatuses where x.IsFree select x;

            Console.WriteLine( "==============================================================================" );

            Console.WriteLine( "Free hosts (available for joining the domain): " );

            foreach ( var v in freeHosts )
                Console.WriteLine( "\t{0}", v.Host );

            IDomain d = root.Domain;

            Console.WriteLine( "==============================================================================" );

            Console.WriteLine( "Domain name is: {0}, there are {1} hosts: ", d.Name, d.Hosts.Count );

            // Set before any subscription, so the reviews started from the handlers run with this
            // user in place.
            d.CurrentUser = "tester";

            foreach ( var v in d.Hosts ) {

                Console.WriteLine( "\tCameras on this host: " );

                foreach ( var c in v.Cameras ) {

                    Console.WriteLine( "\t\tname: {0} (\"{1}\")", c.Name, c.DisplayName );

                    // Result blocks on each preset query in turn before the next PTZ is printed.
                    foreach ( var p in c.Equipment.PTZs )
                        Console.WriteLine( "\t\t\tPTZ: {0} presets available", p.GetPresetsInfoAsync().Result.Count );
                }
            }

            TimeRange rng = new TimeRange( DateTime.MinValue, DateTime.UtcNow );

            Console.WriteLine( "********CAMS:****************" );

            foreach ( var v in d.Cameras ) {

                Console.WriteLine( "\t\tname: {0} (\"{1}\")", v.Name, v.DisplayName );
                Console.WriteLine( "\t\t\tvideo sources: {0}", v.Equipment.VideoChannels.Count() );
            }

            WriteHelp();

            // Keeps one Handler per camera name across S and U presses, because removing a
            // subscription needs a delegate on the same instance that was added.
            Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();

            while ( true ) {

                // Passing true keeps the pressed key from echoing, and the loop leaves only on Q.
                ConsoleKeyInfo kp = Console.ReadKey( true );


                if ( (kp.KeyChar == 'q') || (kp.KeyChar == 'Q') )
                    break;

                if ( (kp.KeyChar == 'h') || (kp.KeyChar == 'H') )
                    WriteHelp();


                if ( (kp.KeyChar == 'a') || (kp.KeyChar == 'A') ) {
                    Console.WriteLine( "DUMPING ACTIVE ALERTS" );

                    foreach ( var v in d.Cameras ) {
                        Console.WriteLine( "Zone of camera " + v.Name );
                        foreach ( var a in v.Zone.ActiveAlerts ) {

                            Handler.DumpAlert( "AA\t> ", a );

                        }
                    }

                    Console.WriteLine( "COMPLETED DUMPING ACTIVE ALERTS" );
                }

                if ( (kp.KeyChar == 's') || (kp.KeyChar == 'S') ) {
                    foreach ( var v in d.Cameras ) {

                        Handler h;

                        // The Handler is reused, but each S press adds the handlers again, so
                        // pressing S twice delivers every event twice and needs two U presses to
                        // clear.
                        if ( !handlers.TryGetValue( v.Name, out h ) ) {
                            h = new Handler( v.Name );
                            handlers.Add( v.Name, h );
                        }

                        v.DetectorEvent += h.OnDetectorEvent;

                        v.Zone.AlertStateChanged += h.OnAlertChanged;
                    }

                    Console.WriteLine( "SUBSCRIBED ON REALTIME ALERTS" );
                }

                if ( (kp.KeyChar == 'u') || (kp.KeyChar == 'U') ) {
                    foreach ( var v in d.Cameras ) {

                        Handler h;

                        // Cameras that were never subscribed have no entry and are skipped.
                        if ( handlers.TryGetValue( v.Name, out h ) ) {
                            v.DetectorEvent -= h.OnDetectorEvent;
                            v.Zone.AlertStateChanged -= h.OnAlertChanged;
                        }
                    }

                    Console.WriteLine( "UNSUBSCRIBED FROM REALTIME ALERTS" );
                }
            }

            ((IDisposable)root).Dispose();

        }
    }
}
