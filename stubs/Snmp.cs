// Stand-in for the SNMP library that SnmpObsUtils.cs was written against (namespace
// Org.Snmp.Snmp_pp), which no reachable registry serves. It holds only the members that
// SnmpObsUtils calls, written from those calls, and speaks real SNMP v1 (BER over UDP port 161).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Org.Snmp.Snmp_pp
{
	public class CRT
	{
		public class Auto
		{
			public static void Initialize()
			{
				// The original set up a native runtime here; this managed replacement has nothing to set up.
			}
		}
	}

	/// <summary>
	/// A dotted object identifier, equal to another Oid with the same sub-identifiers (never to a string).
	/// </summary>
	public class Oid
	{
		private readonly uint[] ids;

		public Oid(string dotted)
		{
			ids = Array.ConvertAll(dotted.Split('.'), uint.Parse);
		}

		internal Oid(uint[] ids)
		{
			this.ids = ids;
		}

		internal uint[] Ids
		{
			get {return ids;}
		}

		public bool StartsWith(Oid prefix)
		{
			if (prefix.ids.Length > ids.Length)
				return false;
			for (int i = 0; i < prefix.ids.Length; i++)
				if (ids[i] != prefix.ids[i])
					return false;
			return true;
		}

		public override bool Equals(object obj)
		{
			Oid other = obj as Oid;
			return other != null && other.ids.Length == ids.Length && StartsWith(other);
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string ToString()
		{
			return string.Join(".", ids);
		}
	}

	/// <summary>
	/// A received value, whose ToString() is the value as a person reads it.
	/// </summary>
	public class SnmpSyntax
	{
		private readonly string text;

		internal SnmpSyntax(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class Vb
	{
		private readonly Oid oid;
		private readonly SnmpSyntax value;

		public Vb(Oid oid) : this(oid, null)
		{
		}

		internal Vb(Oid oid, SnmpSyntax value)
		{
			this.oid = oid;
			this.value = value;
		}

		public Oid Oid
		{
			get {return oid;}
		}

		public SnmpSyntax Value
		{
			get {return value;}
		}
	}

	/// <summary>
	/// The values are the BER tags of the PDUs.
	/// </summary>
	public enum PduType
	{
		GetNext = 0xA1,
		Response = 0xA2
	}

	public class Pdu
	{
		private readonly PduType type;
		private readonly Vb[] vbs;

		public Pdu(PduType type, params Vb[] vbs)
		{
			this.type = type;
			this.vbs = vbs;
		}

		internal PduType Type
		{
			get {return type;}
		}

		internal Vb[] Vbs
		{
			get {return vbs;}
		}

		public Vb this[int index]
		{
			get {return vbs[index];}
		}

		/// <summary>
		/// A new request of the same type for the Oid of vb.
		/// </summary>
		public Pdu Clone(Vb vb)
		{
			return new Pdu(type, new Vb(vb.Oid));
		}
	}

	public class UdpAddress
	{
		internal readonly IPEndPoint EndPoint;

		public UdpAddress(string address)
		{
			EndPoint = new IPEndPoint(IPAddress.Parse(address), 161);
		}
	}

	public enum SnmpVersion
	{
		Ver1 = 0
	}

	public class SnmpTarget
	{
		/// <summary>
		/// Milliseconds to wait for each answer.
		/// </summary>
		public static int DefaultTimeout = 1000;
		/// <summary>
		/// Resends after the first try.
		/// </summary>
		public static int DefaultRetries = 1;
	}

	public class CTarget : SnmpTarget
	{
		internal readonly UdpAddress Address;
		internal readonly SnmpVersion Version;
		internal readonly string ReadCommunity;

		public CTarget(UdpAddress address, SnmpVersion version, string readCommunity, string writeCommunity)
		{
			Address = address;
			Version = version;
			ReadCommunity = readCommunity;
		}
	}

	public class SnmpException : Exception
	{
		public SnmpException(string message) : base(message)
		{
		}
	}

	public class Snmp : IDisposable
	{
		private static readonly string[] ERROR_NAMES = {"noError", "tooBig", "noSuchName", "badValue", "readOnly", "genErr"};
		private static int lastRequestId = Environment.TickCount & 0xFFFF;
		private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

		/// <summary>
		/// The flag is taken for the callers' sake; a blocking UDP socket serves every call.
		/// </summary>
		public Snmp(bool flag)
		{
		}

		/// <summary>
		/// Sends the request to the target and returns its answer, trying DefaultRetries more
		/// times when none comes within DefaultTimeout ms.
		/// </summary>
		public Pdu Invoke(Pdu pdu, SnmpTarget target)
		{
			CTarget ctarget = (CTarget)target;
			int requestId = Interlocked.Increment(ref lastRequestId) & 0x7FFFFFFF;
			MemoryStream varbinds = new MemoryStream();
			foreach (Vb vb in pdu.Vbs)
				Write(varbinds, 0x30, Concat(Tlv(0x06, EncodeOid(vb.Oid)), Tlv(0x05, new byte[0])));
			byte[] request = Tlv(0x30, Concat(
				Tlv(0x02, EncodeInteger((int)ctarget.Version)),
				Tlv(0x04, Encoding.UTF8.GetBytes(ctarget.ReadCommunity)),
				Tlv((int)pdu.Type, Concat(
					Tlv(0x02, EncodeInteger(requestId)),
					Tlv(0x02, EncodeInteger(0)),
					Tlv(0x02, EncodeInteger(0)),
					Tlv(0x30, varbinds.ToArray())))));

			// A connected socket also hears the "port unreachable" of a host with no agent.
			socket.Connect(ctarget.Address.EndPoint);
			byte[] buffer = new byte[65535];
			for (int attempt = 0; attempt <= SnmpTarget.DefaultRetries; attempt++)
			{
				socket.Send(request);
				while (socket.Poll(SnmpTarget.DefaultTimeout * 1000, SelectMode.SelectRead))
				{
					socket.Receive(buffer);
					Pdu response = ReadResponse(new BerReader(buffer), requestId);
					if (response != null)
						return response;
				}
			}
			throw new SnmpException(string.Format("No response from {0} (timeout after {1} ms, {2} retries)",
				ctarget.Address.EndPoint.Address, SnmpTarget.DefaultTimeout, SnmpTarget.DefaultRetries));
		}

		public void Dispose()
		{
			socket.Close();
		}

		/// <summary>
		/// Decodes a GetResponse message; null when it answers another request.
		/// </summary>
		private static Pdu ReadResponse(BerReader reader, int requestId)
		{
			int tag;
			reader.Open(out tag);
			reader.Read(out tag);
			reader.Read(out tag);
			reader.Open(out tag);
			if (tag != (int)PduType.Response || (int)ToUnsigned(reader.Read(out tag)) != requestId)
				return null;
			int status = (int)ToUnsigned(reader.Read(out tag));
			int index = (int)ToUnsigned(reader.Read(out tag));
			if (status != 0)
				throw new SnmpException(string.Format("SNMP error {0} ({1}) at index {2}",
					status < ERROR_NAMES.Length ? ERROR_NAMES[status] : "unknown", status, index));
			int end = reader.Open(out tag);
			Vb[] vbs = new Vb[0];
			while (reader.Position < end)
			{
				reader.Open(out tag);
				Oid oid = DecodeOid(reader.Read(out tag));
				byte[] value = reader.Read(out tag);
				Array.Resize(ref vbs, vbs.Length + 1);
				vbs[vbs.Length - 1] = new Vb(oid, new SnmpSyntax(ToText(tag, value)));
			}
			return new Pdu(PduType.Response, vbs);
		}

		private static string ToText(int tag, byte[] value)
		{
			switch (tag)
			{
				case 0x02: // INTEGER
					long number = (value.Length > 0 && value[0] >= 0x80) ? -1 : 0;
					foreach (byte b in value)
						number = (number << 8) | b;
					return number.ToString();
				case 0x04: // OCTET STRING
					return Encoding.UTF8.GetString(value);
				case 0x05: // NULL
					return "";
				case 0x06: // OBJECT IDENTIFIER
					return DecodeOid(value).ToString();
				case 0x40: // IpAddress
					return new IPAddress(value).ToString();
				case 0x41: // Counter32
				case 0x42: // Gauge32
				case 0x46: // Counter64
					return ToUnsigned(value).ToString();
				case 0x43: // TimeTicks, in hundredths of a second
					TimeSpan t = TimeSpan.FromMilliseconds(ToUnsigned(value) * 10.0);
					return string.Format("{0} days {1:00}:{2:00}:{3:00}.{4:00}", t.Days, t.Hours, t.Minutes, t.Seconds, t.Milliseconds / 10);
				default:
					return BitConverter.ToString(value);
			}
		}

		private static ulong ToUnsigned(byte[] value)
		{
			ulong number = 0;
			foreach (byte b in value)
				number = (number << 8) | b;
			return number;
		}

		/// <summary>
		/// The shortest big-endian form of a non-negative number.
		/// </summary>
		private static byte[] EncodeInteger(int value)
		{
			byte[] b = {(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value};
			int start = 0;
			while (start < 3 && b[start] == 0 && b[start + 1] < 0x80)
				start++;
			byte[] result = new byte[4 - start];
			Array.Copy(b, start, result, 0, result.Length);
			return result;
		}

		private static byte[] EncodeOid(Oid oid)
		{
			uint[] ids = oid.Ids;
			MemoryStream s = new MemoryStream();
			for (int i = 1; i < ids.Length; i++)
			{
				uint v = (i == 1) ? ids[0] * 40 + ids[1] : ids[i];
				for (int shift = 28; shift > 0; shift -= 7)
					if ((v >> shift) != 0)
						s.WriteByte((byte)(0x80 | ((v >> shift) & 0x7F)));
				s.WriteByte((byte)(v & 0x7F));
			}
			return s.ToArray();
		}

		private static Oid DecodeOid(byte[] value)
		{
			uint[] ids = new uint[value.Length + 1];
			int count = 0;
			uint v = 0;
			foreach (byte b in value)
			{
				v = (v << 7) | (uint)(b & 0x7F);
				if (b >= 0x80)
					continue;
				if (count == 0)
				{
					ids[count++] = Math.Min(v / 40, 2);
					v -= ids[0] * 40;
				}
				ids[count++] = v;
				v = 0;
			}
			Array.Resize(ref ids, count);
			return new Oid(ids);
		}

		private static byte[] Tlv(int tag, byte[] content)
		{
			MemoryStream s = new MemoryStream();
			Write(s, tag, content);
			return s.ToArray();
		}

		private static void Write(MemoryStream s, int tag, byte[] content)
		{
			s.WriteByte((byte)tag);
			if (content.Length < 0x80)
				s.WriteByte((byte)content.Length);
			else
			{
				byte[] length = EncodeInteger(content.Length);
				s.WriteByte((byte)(0x80 | length.Length));
				s.Write(length, 0, length.Length);
			}
			s.Write(content, 0, content.Length);
		}

		private static byte[] Concat(params byte[][] parts)
		{
			MemoryStream s = new MemoryStream();
			foreach (byte[] part in parts)
				s.Write(part, 0, part.Length);
			return s.ToArray();
		}
	}

	/// <summary>
	/// Walks a BER message: Open steps into a constructed value, Read takes a whole value.
	/// </summary>
	internal class BerReader
	{
		private readonly byte[] data;
		internal int Position;

		internal BerReader(byte[] data)
		{
			this.data = data;
		}

		/// <summary>
		/// Returns where the opened value ends.
		/// </summary>
		internal int Open(out int tag)
		{
			int length = ReadHeader(out tag);
			return Position + length;
		}

		internal byte[] Read(out int tag)
		{
			byte[] value = new byte[ReadHeader(out tag)];
			Array.Copy(data, Position, value, 0, value.Length);
			Position += value.Length;
			return value;
		}

		private int ReadHeader(out int tag)
		{
			tag = data[Position++];
			int length = data[Position++];
			if (length >= 0x80)
			{
				int count = length & 0x7F;
				length = 0;
				while (count-- > 0)
					length = (length << 8) | data[Position++];
			}
			return length;
		}
	}
}
