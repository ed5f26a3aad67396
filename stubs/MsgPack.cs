// Stands in for the MsgPack library's MsgPackWriter, MsgPackReader and TypePrefixes that
// MsgPack/BoxingPacker.cs calls. The MessagePack package does the encoding and decoding; these
// classes give it the stream-and-prefix shape BoxingPacker works with.
using System;
using System.Buffers;
using System.IO;
using MessagePack;

namespace MsgPack {
	/// <summary>
	/// First byte of each kind of value. Bin8/16/32 are read as Raw8/16/32, since both are raw bytes.
	/// </summary>
	public enum TypePrefixes : byte {
		PositiveFixNum = 0x00,
		FixMap = 0x80,
		FixArray = 0x90,
		FixRaw = 0xa0,
		Nil = 0xc0,
		False = 0xc2,
		True = 0xc3,
		Float = 0xca,
		Double = 0xcb,
		UInt8 = 0xcc,
		UInt16 = 0xcd,
		UInt32 = 0xce,
		UInt64 = 0xcf,
		Int8 = 0xd0,
		Int16 = 0xd1,
		Int32 = 0xd2,
		Int64 = 0xd3,
		Raw8 = 0xd9,
		Raw16 = 0xda,
		Raw32 = 0xdb,
		Array16 = 0xdc,
		Array32 = 0xdd,
		Map16 = 0xde,
		Map32 = 0xdf,
		NegativeFixNum = 0xe0,
	}

	/// <summary>
	/// Every value reaches the stream as soon as it is written, so nothing waits for a flush.
	/// </summary>
	public class MsgPackWriter {
		delegate void put(ref MessagePackWriter w);
		Stream strm;
		ArrayBufferWriter<byte> buf = new ArrayBufferWriter<byte>();

		public MsgPackWriter(Stream strm) {
			this.strm = strm;
		}

		void write(put p) {
			MessagePackWriter w = new MessagePackWriter(buf);
			p(ref w);
			w.Flush();
			strm.Write(buf.WrittenSpan);
			buf.Clear();
		}

		public void WriteNil() { write((ref MessagePackWriter w) => w.WriteNil()); }
		public void Write(bool v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(byte v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(sbyte v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(short v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(ushort v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(int v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(uint v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(long v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(ulong v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(float v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(double v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(string v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(byte[] v) { write((ref MessagePackWriter w) => w.Write(v)); }
		public void WriteMapHeader(int n) { write((ref MessagePackWriter w) => w.WriteMapHeader(n)); }
		public void WriteArrayHeader(int n) { write((ref MessagePackWriter w) => w.WriteArrayHeader(n)); }
	}

	/// <summary>
	/// Read() takes the next value's header (and a scalar's value, or a raw's bytes); an array or map
	/// leaves its items to the following Read() calls.
	/// </summary>
	public class MsgPackReader {
		byte[] data;
		int pos;
		byte[] raw;

		public TypePrefixes Type { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }
		public uint Length { get; private set; }

		public MsgPackReader(Stream strm) {
			MemoryStream ms = new MemoryStream();
			strm.CopyTo(ms);
			data = ms.ToArray();
		}

		public bool Read() {
			if(pos >= data.Length) return false;
			MessagePackReader r = new MessagePackReader(new ReadOnlyMemory<byte>(data, pos, data.Length - pos));
			byte c = r.NextCode;
			Type = (TypePrefixes)c;
			switch(MessagePackCode.ToMessagePackType(c)) {
			case MessagePackType.Integer:
				if(c <= MessagePackCode.MaxFixInt) Type = TypePrefixes.PositiveFixNum;
				else if(c >= MessagePackCode.MinNegativeFixInt) Type = TypePrefixes.NegativeFixNum;
				if(c >= MessagePackCode.UInt8 && c <= MessagePackCode.UInt64) {
					ValueUnsigned64 = r.ReadUInt64();
					ValueUnsigned = (uint)ValueUnsigned64;
				} else {
					ValueSigned64 = r.ReadInt64();
					ValueSigned = (int)ValueSigned64;
				}
				break;
			case MessagePackType.Float:
				if(c == MessagePackCode.Float32) ValueFloat = r.ReadSingle();
				else ValueDouble = r.ReadDouble();
				break;
			case MessagePackType.String:
				if(c <= MessagePackCode.MaxFixStr) Type = TypePrefixes.FixRaw;
				raw = r.ReadStringSequence().Value.ToArray();
				Length = (uint)raw.Length;
				break;
			case MessagePackType.Binary:
				Type = (TypePrefixes)(c - MessagePackCode.Bin8 + MessagePackCode.Str8);
				raw = r.ReadBytes().Value.ToArray();
				Length = (uint)raw.Length;
				break;
			case MessagePackType.Array:
				if(c <= MessagePackCode.MaxFixArray) Type = TypePrefixes.FixArray;
				Length = (uint)r.ReadArrayHeader();
				break;
			case MessagePackType.Map:
				if(c <= MessagePackCode.MaxFixMap) Type = TypePrefixes.FixMap;
				Length = (uint)r.ReadMapHeader();
				break;
			default:
				// nil and booleans: the prefix is the value; anything else is skipped whole
				r.Skip();
				break;
			}
			pos += (int)r.Consumed;
			return true;
		}

		public int ReadValueRaw(byte[] buf, int offset, int count) {
			Array.Copy(raw, 0, buf, offset, count);
			return count;
		}
	}
}
