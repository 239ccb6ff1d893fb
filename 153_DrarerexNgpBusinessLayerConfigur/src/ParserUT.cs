/*
 * Tests the device-info parser by loading .rep files into a DeviceInfoRepository and comparing
 * what it builds against counts taken straight from the same XML. countDetectors or countDevices
 * walks the parsed model through recalculateUnitTypeItems and recalculateUnitPropertyItems,
 * filling a PropertyCounter with keys such as "group.id" and "property.id". StupidRepParser uses
 * XPath to derive the expected keys and counts from the raw document. Unit-type keys must match
 * the file exactly, while property keys may be counted at least as often as they appear in it.
 * Other tests cover repository creation, registration, versioned detector lookup and an empty
 * video source reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using NUnit.Framework;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl_UnitTest
{
	[TestFixture]
	public class ParserUT
	{
        internal class UnitTypeLogger
        {
            /// <summary>
            /// The method is marked Conditional("DEBUG"), so calls to it are dropped from builds
            /// without the DEBUG symbol.
            /// </summary>
            [System.Diagnostics.Conditional("DEBUG")]
            public static void WriteLine( int depth, string name, string desc, string value )
            {
                string offset = String.Empty.PadLeft( depth, '\t' );
            }
        }

        /// <summary>
        /// Tallies keys built from the parsed model, "group.id" for unit types and "property.id"
        /// for properties, and holds the credentials flag of the last device type visited.
        /// </summary>
        private class PropertyCounter
        {
            public const string Property_keyword = "property";
            public const string Property_key = "id";
            public const string Property_fps = "fps";
            public const string Property_resolution = "resolution";
            public const string Ref_keyword = "Ref";

            Dictionary<string, int> _counter = new Dictionary<string, int>();
            /// <summary>
            /// A new key starts at 1, and a repeat adds 1 only when the key names a property or
            /// ends in Ref, so a unit-type key stays at 1 however often it is seen. For example,
            /// "property.fps" visited three times gives 3, while "videoSource.v1" visited twice
            /// gives 1.
            /// </summary>
            public void Increment( string key )
            {
                if ( _counter.ContainsKey( key ) )
                {
                    if ( !IsUnit( key ) )
                        _counter[ key ] = ( _counter[ key ] + 1 );
                }
                else
                    _counter.Add( key, 1 );
            }

            /// <summary>
            /// Returns 0 for a key that was never incremented, and ParseDeviceTest relies on this
            /// to skip unit types the walk never reached.
            /// </summary>
            public int GetCount( string key )
            {
                int count = 0;
                if ( _counter.TryGetValue( key, out count ) )
                    return count;
                return 0;
            }

            bool _hasCredentials;

            public bool HasCredentials
            {
                get { return _hasCredentials; }
                set { _hasCredentials = value; }
            }

            /// <summary>
            /// Matches "property" anywhere in the name with a case-sensitive search, not only as a
            /// prefix.
            /// </summary>
            public static bool IsProperty( string name )
            {
                if ( name.IndexOf( Property_keyword ) != -1 )
                    return true;

                return false;
            }

            public static bool IsRef( string name )
            {
                if ( name.EndsWith( Ref_keyword ) )
                    return true;

                return false;
            }

            /// <summary>
            /// A unit key is any key that is neither a property nor ends in "Ref", and Increment
            /// uses this to keep unit counts at 1.
            /// </summary>
            public static bool IsUnit( string name )
            {
                return ( !IsProperty( name ) && !IsRef( name ) );
            }
        }

        /// <summary>
        /// Reads expected keys and counts straight from the .rep XML with XPath, without going
        /// through the parser under test. The constructor loads the whole file into memory.
        /// </summary>
        private class StupidRepParser
        {
            private XmlDocument xml = new XmlDocument();

            internal StupidRepParser( string filename )
            {
                using ( StreamReader reader = new StreamReader( filename ) )
                {
                    var text = reader.ReadToEnd();
                    xml.LoadXml( text );
                }
            }

            public int DetectorCount
            {
                get
                {
                    XmlNodeList nodes = xml.SelectNodes( "//detector" );
                    return nodes.Count;
                }
            }

            /// <summary>
            /// Takes a key such as "property.fps" and asserts that it splits into exactly two parts
            /// with "property" first, so an id containing a dot fails here. fps and resolution are
            /// counted by the elements that contain them, and any other id by property elements
            /// whose id attribute equals it.
            /// </summary>
            public int PropertiesCount( string key )
            {
                string[] par = key.Split( new char[] { '.' } );
                Assert.IsTrue( par.Length == 2 );
                string type = par[ 0 ];
                Assert.IsTrue( type == PropertyCounter.Property_keyword );
                string targetProperty = par[ 1 ];

                string query;
                if ( targetProperty == PropertyCounter.Property_fps )
                    query = String.Format( "//{0}/parent::*", PropertyCounter.Property_fps );
                else if ( targetProperty == PropertyCounter.Property_resolution )
                    query = String.Format( "//{0}/parent::*", PropertyCounter.Property_resolution );
                else
                    query = String.Format( "//{0}[@id='{1}']", PropertyCounter.Property_keyword, targetProperty );

                XmlNodeList nodes = xml.SelectNodes( query );

                return nodes.Count;
            }

            public List<string> Properties
            {
                get
                {
                    List<string> properties = new List<string>();
                    // Adds one entry per property element, so an id used several times appears
                    // several times and is checked once for each occurrence.
                    XmlNodeList nodes = xml.SelectNodes( String.Format( "//{0}/@{1}", PropertyCounter.Property_keyword, PropertyCounter.Property_key ) );
                    foreach ( XmlNode node in nodes )
                        properties.Add( "property." + node.Value );

                    // Check if FPS property exists
                    nodes = xml.SelectNodes( String.Format( "//{0}/parent::*", PropertyCounter.Property_fps ) );
                    // fps and resolution are added once each, however many elements contain them.
                    if ( nodes.Count != 0 )
                        properties.Add( String.Format( "property.{0}", PropertyCounter.Property_fps ) );

                    // Check if resolution property exists
                    nodes = xml.SelectNodes( String.Format( "//{0}/parent::*", PropertyCounter.Property_resolution ) );
                    if ( nodes.Count != 0 )
                        properties.Add( String.Format( "property.{0}", PropertyCounter.Property_resolution ) );

                    return properties;
                }
            }

            public int UnitTypesCount( string type_dot_id )
            {
                // Splits at the first dot only, so "group.a.b" gives type "group" and id "a.b".
                string[] par = type_dot_id.Split( new char[] { '.' }, 2 );
                Assert.IsTrue( par.Length == 2 );

                string type = par[ 0 ];
                Assert.IsTrue( type != PropertyCounter.Property_keyword );
                // The last three characters of the type must not be "Ref". A type shorter than
                // three characters makes Substring throw.
                Assert.IsTrue( type.Substring( type.Length - 3 ) != PropertyCounter.Ref_keyword );

                string id = par[ 1 ];
                string query = String.Format( "//{0}[@id='{1}']", type, id );

                XmlNodeList nodes = xml.SelectNodes( query );

                return nodes.Count;
            }

            public List<string> UnitTypes
            {
                get
                {
                    List<string> unitTypes = new List<string>();
                    // Selects elements that have an id attribute, whose name is not "property" and
                    // does not end in "Ref". XPath substring is 1-based, so for "detectorRef"
                    // (length 11) it starts at 9 and yields "Ref". Keys come out as "element.id",
                    // so they match the walk's "GroupName.Id" keys only where the group name
                    // equals the element name.
                    XmlNodeList nodes = xml.SelectNodes( string.Format( "//*[ @id and name()!= '{0}' and substring( name(), string-length(name())-2)!= '{1}']", PropertyCounter.Property_keyword, PropertyCounter.Ref_keyword ) );
                    foreach ( XmlNode node in nodes )
                        unitTypes.Add( node.Name + "." + node.Attributes[PropertyCounter.Property_key].Value );

                    return unitTypes;
                }
            }

            /// <summary>
            /// Mirrors UnitTypesCount for elements whose name ends in "Ref".
            /// </summary>
            public int UnitRefsCount( string type_dot_id )
            {
                string[] par = type_dot_id.Split( new char[] { '.' }, 2 );
                Assert.IsTrue( par.Length == 2 );

                string type = par[ 0 ];
                Assert.IsTrue( type != PropertyCounter.Property_keyword );
                Assert.IsTrue( type.Substring( type.Length - 3 ) == PropertyCounter.Ref_keyword );

                string id = par[ 1 ];
                string query = String.Format( "//{0}[@id='{1}']", type, id );
                XmlNodeList nodes = xml.SelectNodes( query );

                return nodes.Count;
            }

            public List<string> UnitRefs
            {
                get
                {
                    List<string> unitRefs = new List<string>();
                    XmlNodeList nodes = xml.SelectNodes( String.Format( "//*[ @id and substring( name(), string-length(name())-2)= '{0}']", PropertyCounter.Ref_keyword ) );
                    foreach ( XmlNode node in nodes )
                        unitRefs.Add( node.Name + "." + node.Attributes[PropertyCounter.Property_key].Value );

                    return unitRefs;
                }
            }
        }

		[SetUp]
		public virtual void SetUp()
		{

		}

		[TearDown]
		public void TearDown()
		{
		}

		[Test]
		public void ParserCreateTest()
		{
		    // Only checks construction over an empty repository; nothing is parsed.
		    var repository = new DeviceInfoRepository();
            var parser = new Parser.DeviceInfo.ParserImpl(repository);
			Assert.IsNotNull( parser, "parser object was not created" );
		    parser = null;
		}

        [Test]
        public void RegisterDeviceInfoTest()
        {
            var repository = new DeviceInfoRepository();

            // The .rep path is resolved against the process's current directory.
            string testRep = "../../rep/SituationDetector.rep";
            using ( FileStream stream = File.OpenRead( testRep ) )
            {
                // Any of the three caught exception types fails the test with its message. Other
                // exceptions escape and error the test instead.
                try
                {
                    repository.RegisterDeviceInfo( stream );
                }
                catch ( IncompatibleDeviceInfoEcxeption e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlException e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlSchemaException e )
                {
                    Assert.Fail( e.Message );
                }
            }
        }

        [Test]
        public void GetDetectorTypeTest()
        {
            var repository = new DeviceInfoRepository();
            using ( FileStream stream = File.OpenRead( "../../rep/SituationDetector.rep" ) )
                repository.RegisterDeviceInfo( stream );

            // No version picks the newest one registered; the detectorRef's maxCount is set on the detector itself.
            Assert.AreEqual( 4, repository.GetDetectorType( "SituationDetector", null, "sceneChange" ).MaxCount );
            // The test expects an exact version match: 3.0.0 is found, and 3.0.1 throws
            // NotFoundException instead of falling back to another version.
            Assert.IsNotNull( repository.GetDetectorType( "SituationDetector", new Version( "3.0.0" ), "sceneChange" ) );
            Assert.Throws<NotFoundException>( () => repository.GetDetectorType( "SituationDetector", new Version( "3.0.1" ), "sceneChange" ) );
        }

		[Test]
		public void ParseDetectorTest()
		{
			// arrange
            string testRep = "../../rep/SituationDetector.rep";
            PropertyCounter counter = new PropertyCounter();
            StupidRepParser rep = new StupidRepParser( testRep );
            using ( FileStream stream = File.OpenRead( testRep ) )
            {
                // act
                try
                {
                    // Fills counter from the parser's model before the expected values are read
                    // from rep. Both read the same file independently.
                    countDetectors( stream, ref counter );

                    // Unit types must match exactly. Because Increment keeps unit keys at 1, each
                    // checked type is expected once in the file and must be reached by the walk.
                    foreach ( string unitType in rep.UnitTypes )
                    {
                        // skip checking DetectorEngine.* and detectorEvent.* unit types
                        if ( unitType.IndexOf( "DetectorEngine.", StringComparison.OrdinalIgnoreCase ) == -1
                             && unitType.IndexOf( "detectorEvent.", StringComparison.OrdinalIgnoreCase ) == -1 )
                            Assert.AreEqual( rep.UnitTypesCount( unitType ), counter.GetCount( unitType ), String.Format( "Error {0} unit type parsing", unitType ) );
                    }

                    // Properties are compared with LessOrEqual because the walk adds 1 on every
                    // visit, so a property reached through several unit types can be counted more
                    // often than it appears in the file.
                    foreach ( string property in rep.Properties )
                        Assert.LessOrEqual( rep.PropertiesCount( property ), counter.GetCount( property ), String.Format( "Error {0} property parsing", property ) );
                }
                catch ( IncompatibleDeviceInfoEcxeption e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlException e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlSchemaException e )
                {
                    Assert.Fail( e.Message );
                }
            }
		}

        [Test]
        public void ParseDeviceTest()
        {
            // arrange
            string testRep = "../../rep/Ipint.Axis.rep";
            PropertyCounter counter = new PropertyCounter();
            StupidRepParser rep = new StupidRepParser( testRep );
            using ( FileStream stream = File.OpenRead( testRep ) )
            {
                // act
                try
                {
                    // countDevices also records HasCredentials. The credentials unit types and the
                    // login, password and port properties are checked only against that flag, not
                    // counted.
                    countDevices( stream, ref counter );

                    foreach ( string unitType in rep.UnitTypes )
                    {
                        // Unit types the walk never reached, with a count of 0, are skipped, so
                        // only types the parser produced are compared.
                        if ( unitType.IndexOf( "credentials" ) != -1 )
                            Assert.IsTrue( counter.HasCredentials, "credentials" );
                        else if ( counter.GetCount( unitType ) > 0 )
                            Assert.AreEqual( rep.UnitTypesCount( unitType ), counter.GetCount( unitType ), String.Format( "Error {0} unit type parsing", unitType ) );
                    }

                    foreach ( string property in rep.Properties )
                    {
                        if ( property.IndexOf( "property.login" ) != -1 || property.IndexOf( "property.password" ) != -1 || property.IndexOf( "property.port" ) != -1 )
                            Assert.IsTrue( counter.HasCredentials, "credentials" );                       
                        else
                            Assert.LessOrEqual( rep.PropertiesCount( property ), counter.GetCount( property ), String.Format( "Error {0} property parsing", property ) );
                    }
                }
                catch ( IncompatibleDeviceInfoEcxeption e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlException e )
                {
                    Assert.Fail( e.Message );
                }
                catch ( XmlSchemaException e )
                {
                    Assert.Fail( e.Message );
                }
            }
        }

        /// <summary>
        /// Parses the stream into a new repository and walks each detector type from depth 0.
        /// </summary>
        private void countDetectors( FileStream stream, ref PropertyCounter counter )
        {
            var repository = new DeviceInfoRepository();
            repository.RegisterDeviceInfo( stream );

            foreach ( DetectorType detectorType in repository.DetectorTypes )
                recalculateUnitTypeItems( detectorType, 0, ref counter );
        }

        [Test]
        public void EmptyVideoSourceRefKeepsTheNextReference()
        {
            // Renames the device to AxisEmptyRef and inserts an empty, self-closing videoSourceRef
            // with the same id directly before the existing one. Both replacements are plain text
            // matches, so the test depends on that exact text being in the file.
            string text = File.ReadAllText( "../../rep/Ipint.Axis.rep" ).Replace( "\"Axis\" version", "\"AxisEmptyRef\" version" )
                .Replace( "<videoSourceRef id=\"video_source_p1346\">", "<videoSourceRef id=\"video_source_p1346\" /><videoSourceRef id=\"video_source_p1346\">" );
            var repository = new DeviceInfoRepository();
            using ( var stream = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( text ) ) )
                repository.RegisterDeviceInfo( stream );
            int sources = 0;
            // Counts VideoSourceType units across every group of every device type.
            foreach ( DeviceType deviceType in repository.DeviceTypes )
                foreach ( var group in ( (RootUnitType)deviceType ).GetGroups )
                    foreach ( UnitType unitType in ( (RootUnitType)deviceType ).GetGroup( group ) )
                        sources += unitType is VideoSourceType ? 1 : 0;
            // Two sources are expected, so the empty reference must not stop the following full
            // reference from being read.
            Assert.AreEqual( 2, sources );
        }

        /// <summary>
        /// Walks each device type: first the type itself at depth 0, then every unit type in each
        /// of its groups at depth 1. HasCredentials is overwritten per device type, so with several
        /// devices the counter ends with the last one's flag.
        /// </summary>
        private void countDevices( FileStream stream, ref PropertyCounter counter )
        {
            var repository = new DeviceInfoRepository();
            repository.RegisterDeviceInfo( stream );
            
            foreach ( DeviceType deviceType in repository.DeviceTypes )
            {
                counter.HasCredentials = deviceType.HasCredentials;

                recalculateUnitTypeItems( deviceType as UnitType, 0, ref counter );

                var rootUnitType = (RootUnitType)deviceType;
                foreach(var group in rootUnitType.GetGroups)
                {
                    var unitTypes = rootUnitType.GetGroup(group);
                    foreach ( UnitType unitType in unitTypes )
                    {
                        recalculateUnitTypeItems( unitType, 1, ref counter );

                        // compatibility with the code generator
                        if ( unitType is VideoSourceType )
                        {
                            // A video source is walked a second time. This adds its properties'
                            // counts again without raising its own unit key, and also counts its
                            // VideoStreams property.
                            var videoSourceType = unitType as VideoSourceType;
                            recalculateUnitTypeItems( videoSourceType, 1, ref counter );
                            var videoStreamsProperty = videoSourceType.VideoStreams;
                            recalculateUnitPropertyItems( videoStreamsProperty, 1, ref counter );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts one property, then descends into the unit type that each of its values depends
        /// on, if there is one. A null property and values without a dependent type end the
        /// recursion. If the name has no delimiter, LastIndexOf gives -1, so the substring starts
        /// at 0 and the whole name is kept.
        /// </summary>
        private void recalculateUnitPropertyItems( UnitProperty p, int depth, ref PropertyCounter counter )
        {
            if ( p == null )
                return;

            // Every visit adds 1 to the property key, so one property name reached through several
            // unit types is counted each time. The parser names a property "<unit id>/<id>"; the file
            // gives the id alone.
            counter.Increment( PropertyCounter.Property_keyword + "." + p.Name.Substring( p.Name.LastIndexOf( ParserImpl.PROPERTY_NAME_PARENT_UNIT_DELIMETR ) + 1 ) );

            if ( p.Values != null )
            {
                PropertyValue[] values = p.Values;
                foreach ( var v in values )
                {
                    UnitType t = v.DependentUnitType;
                    if ( t != null )
                        recalculateUnitTypeItems( t, depth + 1, ref counter );
                }
            }
        }

        /// <summary>
        /// Counts one unit type under "GroupName.Id" and recurses into each of its properties.
        /// Through dependent unit types this can lead back here, so a type reachable from several
        /// places is visited once per path.
        /// </summary>
        private void recalculateUnitTypeItems( UnitType t, int depth, ref PropertyCounter counter )
        {
            if ( t == null )
                return;

            // Unit Type path may contain indexes
            string path = t.GroupName + "." + t.Id;
            counter.Increment( path );
            foreach ( var pp in t.Properties.Values )
                recalculateUnitPropertyItems( pp, depth + 1, ref counter );
        }
    }
}
