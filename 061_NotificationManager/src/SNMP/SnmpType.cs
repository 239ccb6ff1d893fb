namespace SNMP {
	/// <summary>
	/// BER identifier octets of the values a trap is built from: the universal types, the SNMP
	/// application types (IpAddress, TimeTicks) and the context-specific trap PDUs.
	/// </summary>
	public enum SnmpType : byte {
		Integer = 0x02,
		OctetString = 0x04,
		ObjectIdentifier = 0x06,
		Sequence = 0x30,
		IPAddress = 0x40,
		TimeTicks = 0x43,
		TrapPDUv1 = 0xA4,
		TrapPDUv2 = 0xA7
	}
}
