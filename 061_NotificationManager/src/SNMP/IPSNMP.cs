/*
 * Builds SNMP trap messages in BER encoding and sends them over UDP. Each value class turns its
 * input into content bytes once in its constructor, while Seq serializes its children each time
 * its octVal is read, so a child added after the sequence was nested still appears in the output.
 * Trap assembles the message, the PDU and the variable-binding list in its constructor.
 * AddVarBindInt and AddVarBindString append to that list, and Send adds a last binding for SNMPv2
 * before writing the whole message in one datagram.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections;

namespace SNMP {
	/// <summary>
	/// These values are written as the message's version field.
	/// </summary>
	public enum SnmpVer : int  {
		SNMPv1 = 0,
		SNMPv2 = 1
	}
	public interface IBerObject {
		SnmpType type { get; }
		byte[] octVal { get;}
		void Serialize ( System.IO.Stream stream );
	}
	public abstract class BerObjectSerializable : IBerObject {
		public abstract SnmpType type { get; }
		public abstract byte[] octVal { get;}
		public void Serialize ( System.IO.Stream stream ){
			stream.WriteByte( ( byte ) this.type );
			byte[] ValueOctets = this.octVal;
			// Lengths up to 127 take one byte; longer ones use a leading byte of 0x80 plus the
			// count of length bytes. Example: 300 content bytes give 0x82, 0x01, 0x2C.
			if ( ValueOctets.Length > 127 )
			{
				Int LengthAsOctets = new Int(ValueOctets.Length);
				stream.WriteByte( ( byte )( LengthAsOctets.octVal.Length | 0x80 ) );
				stream.Write( LengthAsOctets.octVal, 0, LengthAsOctets.octVal.Length );
			}
			else
				stream.WriteByte ( (byte) ValueOctets.Length );
			stream.Write( ValueOctets, 0, ValueOctets.Length );
		}
	}
	public class Int : BerObjectSerializable
	{
		private byte[] data;
		private SnmpType snmpType = SnmpType.Integer;

		public Int ( int val ) {
			System.Collections.Generic.List<byte> valBytes = new System.Collections.Generic.List<byte>();
			// Takes low-order bytes first and stops once the remaining value is 0 or -1, then
			// reverses to big-endian. Example: 300 yields 0x2C then 0x01, stored as 0x01 0x2C.
			do {
				valBytes.Add( (byte)( val & 255) );
				val >>= 8;
			}
			while ( val != 0 && val != -1 );
			valBytes.Reverse();
			data = valBytes.ToArray();
		}

		public override byte[] octVal { get { return data; } }
		public override SnmpType type { get { return snmpType; } }
	}
	public class Str : BerObjectSerializable {
		private byte[] data;
		private SnmpType snmpType = SnmpType.OctetString;

		public Str ( string str ) {
			// Characters outside ASCII are replaced by '?' during encoding.
			data = System.Text.Encoding.ASCII.GetBytes ( str );
		}

		public override byte[] octVal { get { return data; } }
		public override SnmpType type { get { return snmpType; } }
	}
	public class OID : BerObjectSerializable {
		private byte[] data;
		private SnmpType snmpType = SnmpType.ObjectIdentifier;

		public OID ( string oid ) {
			string[] ids = oid.Split('.');
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			if ( ids.Length < 2 )
				throw new Exception( "OID must begins with 1.3." );
			int id0 = System.Convert.ToInt32 ( ids[0] );
			int id1 = System.Convert.ToInt32 ( ids[1] );
			if ( ids.Length < 3 || id0 != 1 || id1 != 3 )
				throw new Exception( "OID must begins with 1.3." );
			// The first two arcs, 1 and 3, are packed into one byte: 40 × 1 + 3 = 43.
			stream.WriteByte( (byte) 43 );
			for ( int i = 2; i < ids.Length; i ++ ) {
				int id = System.Convert.ToInt32 ( ids[i] );
				// A zero arc becomes one zero byte, because the loop below would write nothing for
				// it.
				if ( id == 0 ) {
					stream.WriteByte( (byte) 0 );
					continue;
				}
				byte[] bytes = new byte[16];
				int n = 0;
				// Splits the arc into 7-bit groups, low first, then writes them high first with
				// bit 0x80 set on all but the last. Example: 300 becomes 0x82 0x2C.
				while (id > 0) {
					bytes[n++] = (byte) ( id & 127 );
					id >>= 7;
				}
				while (n > 0) {
					byte b = bytes[--n];
					if ( n > 0 )
						b |= 128;
					stream.WriteByte( b );
				}
			}
			data = stream.ToArray();
		}
		public override byte[] octVal { get { return data; } }
		public override SnmpType type { get { return snmpType; } }
	}
	public class IP : BerObjectSerializable {
		private byte[] data;
		private SnmpType snmpType = SnmpType.IPAddress;

		public IP ( string host ) {
			// Takes the first address the name resolves to; the parse fallback runs only when
			// resolution returns an empty list.
			IPHostEntry hostInfo = Dns.GetHostEntry ( host );
			if ( hostInfo.AddressList.Length > 0 )
				data = hostInfo.AddressList[0].GetAddressBytes();
			else
				data = IPAddress.Parse( host ).GetAddressBytes();
		}

		public override byte[] octVal {	get {return data; } }
		public override SnmpType type { get { return snmpType; } }
	}
	public class Ticks : BerObjectSerializable  {
		private byte[] data;
		private SnmpType snmpType = SnmpType.TimeTicks;

		public Ticks ( int ticks ) {
			Int val = new Int ( ticks );
			data = val.octVal;
		}

		public override byte[] octVal { get { return data; } }
		public override SnmpType type { get { return snmpType; } }
	}
	public class Seq : BerObjectSerializable {
		private SnmpType snmpType;
		private ArrayList arr = new ArrayList();

		public Seq ( ) {
			snmpType = SnmpType.Sequence;
		}

		public Seq ( SnmpType type )  {
			switch (type)  {
				case SnmpType.Sequence:
				case SnmpType.TrapPDUv1:
				case SnmpType.TrapPDUv2:
					snmpType = type;
					break;
				default:
					throw new Exception("bad seq type");
			}
		}
		public void Add ( IBerObject obj ) {
			arr.Add ( obj );
		}

		/// <summary>
		/// Rebuilt on every read, so the length written by Serialize covers the children present at
		/// that moment.
		/// </summary>
		public override byte[] octVal { get { 
				MemoryStream stream = new System.IO.MemoryStream();
				for ( int i = 0; i < arr.Count; i ++ ) {
					((IBerObject)arr[i]).Serialize( stream );
				}
				return stream.ToArray();
			} 
		}
		public override SnmpType type { get { return snmpType; } }
	}

	public class Trap  {
		private const string sysUpTimeOID = "1.3.6.1.2.1.1.3";
		private const string snmpTrapOID = "1.3.6.1.6.3.1.1.4.1";
		private const string snmpTrapEnterpriseOID = "1.3.6.1.6.3.1.1.4.3";

		private SnmpVer version;
		private string enterpriseOID;
		private Seq packet;
		private Seq vbl;

		public Trap  ( string community, SnmpVer version, int upTime, string enterpriseOID )  {
			this.version = version;
			this.enterpriseOID = enterpriseOID;
			packet = new Seq();
			packet.Add( new Int ( (int) version) );
			packet.Add( new Str ( community ) );
			Seq pdu;
			// SNMPv1 PDU fields in order: enterprise OID, the local host's address, generic and
			// specific trap numbers, and the uptime stamp.
			if (version == SnmpVer.SNMPv1)  {
				pdu = new Seq ( SnmpType.TrapPDUv1 );
				pdu.Add ( new OID ( enterpriseOID ) );
				pdu.Add ( new IP ( Dns.GetHostName() ) );
				pdu.Add ( new Int ( (int) 6 ) );
				pdu.Add ( new Int ( (int) 0 ) );
				pdu.Add ( new Ticks ( upTime ) );
			} else {
				// SNMPv2 PDU starts with request id, error status and error index, all zero here.
				pdu = new Seq ( SnmpType.TrapPDUv2 );
				pdu.Add ( new Int ( (int) 0 ) );
				pdu.Add ( new Int ( (int) 0 ) );
				pdu.Add ( new Int ( (int) 0 ) );
			}
			// The PDU is nested before the binding list is attached; this works because Seq
			// content is serialized only when read.
			packet.Add(pdu);
			vbl = new Seq();
			pdu.Add(vbl);
			// For SNMPv2, uptime and trap OID become the first two bindings, ahead of any added by
			// the caller.
			if (version == SnmpVer.SNMPv2)  {
				AddVarBind ( sysUpTimeOID, new Ticks( upTime ) );
				AddVarBind ( snmpTrapOID, new OID ( enterpriseOID ) );
			}
		}
		public void AddVarBindInt ( string OID, int iVal ) {
			AddVarBind ( OID, new Int ( iVal ) );
		}
		public void AddVarBindString ( string OID, string sVal ) {
			AddVarBind ( OID, new Str ( sVal ) );
		}

			public void Send ( string host, int port ) {
			if (version == SnmpVer.SNMPv2)  {
				// Added here, so for SNMPv2 it follows every binding added through AddVarBindInt
				// and AddVarBindString.
				AddVarBind ( snmpTrapEnterpriseOID, new OID ( enterpriseOID ) );
			}
			Socket socket = new Socket ( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp );
			socket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 5000);
			IPHostEntry hostInfo = Dns.GetHostEntry ( host );
			// Prefers an IPv4 address to match the InterNetwork socket, falling back to the first
			// resolved address.
			IPAddress address = Array.Find ( hostInfo.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork ) ?? hostInfo.AddressList[0];
			IPEndPoint endpoint = new IPEndPoint ( address, port );
			// The message is the whole sequence, its tag and length included.
			MemoryStream message = new MemoryStream();
			packet.Serialize(message);
			byte[] buffer = message.ToArray();
			socket.SendTo(buffer, buffer.Length, SocketFlags.None, endpoint);
			socket.Close();
		}

		/// <summary>
		/// Each binding is a two-element sequence of OID and value.
		/// </summary>
		private void AddVarBind ( string OID, IBerObject ber ) {
			Seq seq = new Seq();
			seq.Add ( new OID ( OID ) );
			seq.Add ( ber );
			vbl.Add ( seq );
		}
	}
}
