/*
 * Converts between boxed .NET values and MessagePack bytes. Packing walks the object recursively
 * through a MsgPackWriter: primitives, strings and byte arrays are written directly, dictionaries
 * and KeyValuePair arrays become maps, and other arrays become arrays. Unpacking reads one token
 * at a time from a MsgPackReader and rebuilds nested object[] and Dictionary<object, object>
 * values, with raw values always coming back as byte[]. Unsupported types throw
 * NotSupportedException when packing; unreadable input throws FormatException when unpacking.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


namespace MsgPack {
	/// <summary>
	/// Messagepackの処理
	/// </summary>
	public class BoxingPacker {
		/// <summary>
		/// Open generic KeyValuePair&lt;,&gt; definition, compared against an array's element type
		/// to detect key/value arrays with any type arguments.
		/// </summary>
		private static Type KeyValuePairDefinitionType = typeof(KeyValuePair<object, object>).GetGenericTypeDefinition();

		public BoxingPacker() {
		}

		public void Pack(Stream strm, object o) {
			var writer = new MsgPackWriter(strm);
			Pack(writer, o);
		}

		/// <summary>
		/// Packs into a temporary MemoryStream and returns a copy of its bytes; the stream is
		/// disposed once ToArray has run.
		/// </summary>
		public byte [] Pack(object o) {
			using (var memstrm = new MemoryStream()) {
				Pack(memstrm, o);
				return memstrm.ToArray();
			}
		}

		/// <summary>
		/// Handles null, the primitives listed below, string, byte[], IDictionary and arrays; any
		/// other type throws NotSupportedException.
		/// </summary>
		private void Pack(MsgPackWriter writer, object o) {
			if(o == null) { writer.WriteNil(); return; }

			Type t = o.GetType();

			// Each primitive is unboxed to its exact type before writing; char, IntPtr and UIntPtr
			// are primitives too, so they fall through to the throw below.
			if(t.IsPrimitive) {
				if(t.Equals(typeof(int))) {
					writer.Write((int)o);
				}
				else if(t.Equals(typeof(uint))) {
					writer.Write((uint)o);
				}
				else if(t.Equals(typeof(float))) {
					writer.Write((float)o);
				}
				else if(t.Equals(typeof(double))) {
					writer.Write((double)o);
				}
				else if(t.Equals(typeof(long))) {
					writer.Write((long)o);
				}
				else if(t.Equals(typeof(ulong))) {
					writer.Write((ulong)o);
				}
				else if(t.Equals(typeof(bool))) {
					writer.Write((bool)o);
				}
				else if(t.Equals(typeof(byte))) {
					writer.Write((byte)o);
				}
				else if(t.Equals(typeof(sbyte))) {
					writer.Write((sbyte)o);
				}
				else if(t.Equals(typeof(short))) {
					writer.Write((short)o);
				}
				else if(t.Equals(typeof(ushort))) {
					writer.Write((ushort)o);
				}
				else {
					throw new System.NotSupportedException();
				}
			}
			else if(t.Equals(typeof (string))) {
				writer.Write((string)o);
			}
			else if(t.Equals(typeof (byte[]))) {
				writer.Write((byte[])o);
			}

			else if(o is IDictionary) {
				var dictValue = (IDictionary)o;

				writer.WriteMapHeader(dictValue.Count);
				foreach(DictionaryEntry kv in dictValue) {
					Pack(writer, kv.Key);
					Pack(writer, kv.Value);
				}
			}
			else if(t.IsArray) {
				var arrValue = (Array)o;
				Type et = t.GetElementType();
			

				// An array of KeyValuePair, e.g. a KeyValuePair<string,int>[2], is written as a
				// 2-entry map, reading Key and Value through reflection because the element type
				// is only known at run time.
				if(   et.IsGenericType
				   && et.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType))
				{
					// 配列がKeyValuePair... すなわちmap型。mapとして扱う。
					var propKey = et.GetProperty("Key");
					var propValue = et.GetProperty("Value");

					writer.WriteMapHeader(arrValue.Length);
					for(int i = 0; i < arrValue.Length; ++i) {
						var arri = arrValue.GetValue(i);
						Pack(writer, propKey.GetValue(arri, null));
						Pack(writer, propValue.GetValue(arri, null));
					}
				}
				else {
					// 普通に配列として処理
					writer.WriteArrayHeader(arrValue.Length);
					// Elements are packed one by one, so an int[] boxes each value and nested
					// arrays recurse.
					for(int i = 0; i < arrValue.Length; ++i) {
						Pack(writer, arrValue.GetValue(i));
					}
				}
			}
			else {
				throw new System.NotSupportedException();
			}
		}

		public object Unpack(Stream strm ) {
			var reader = new MsgPackReader(strm);
			return Unpack(reader);
		}

		/// <summary>
		/// Reads only the size bytes starting at offset; the MemoryStream wraps buf rather than
		/// copying it.
		/// </summary>
		public object Unpack(byte [] buf, int offset, int size) {
			using(var strm = new MemoryStream(buf, offset, size)) {
				return Unpack(strm);
			}
		}

		public object Unpack(byte [] buf) {
			return Unpack(buf, 0, buf.Length);
		}

		/// <summary>
		/// Reads exactly one value, recursing for each element of an array or map so the reader
		/// ends just past the whole nested value. A failed Read, e.g. at end of input, throws
		/// FormatException.
		/// </summary>
		private object Unpack(MsgPackReader reader) {
			if(!reader.Read()) { throw new System.FormatException(); }

			switch(reader.Type) {
			case TypePrefixes.Nil:
				return null;

			// Which property is read, and so the boxed result type, depends on the integer width
			// the writer chose, not on the value itself.
			case TypePrefixes.Int8:
			case TypePrefixes.Int16:
			case TypePrefixes.Int32:
				return reader.ValueSigned;

			case TypePrefixes.Int64:
				return reader.ValueSigned64;

			case TypePrefixes.UInt8:
			case TypePrefixes.UInt16:
			case TypePrefixes.UInt32:
				return reader.ValueUnsigned;

			case TypePrefixes.UInt64:
				return reader.ValueUnsigned64;

			case TypePrefixes.True:
				return true;

			case TypePrefixes.False:
				return false;

			case TypePrefixes.Float:
				return reader.ValueFloat;

			case TypePrefixes.Double:
				return reader.ValueDouble;

			case TypePrefixes.Raw8:
			case TypePrefixes.Raw16:
			case TypePrefixes.Raw32:
			{
				byte[] result = new byte[reader.Length];
				reader.ReadValueRaw(result, 0, result.Length);
				return result;
			}

			// Fix numbers are read as signed even when positive, unlike UInt8 to UInt32, so an
			// equal value can unbox differently depending on its encoding.
			case TypePrefixes.PositiveFixNum:
			case TypePrefixes.NegativeFixNum:
				return reader.ValueSigned;

			case TypePrefixes.FixRaw:
			{
				byte[] result = new byte[reader.Length];
				reader.ReadValueRaw(result, 0, result.Length);
				return result;
			}

			case TypePrefixes.FixArray:
			case TypePrefixes.Array16:
			case TypePrefixes.Array32:
			{
				// The length comes from the header, and elements are read in order by recursion.
				var result = new object[reader.Length];
				for(int i = 0; i < result.Length; ++i) {
					result[i] = Unpack(reader);
				}
				return result;
			}

			case TypePrefixes.FixMap:
			case TypePrefixes.Map16:
			case TypePrefixes.Map32:
			{
				// A duplicate key makes Dictionary.Add throw ArgumentException, and a nil key
				// unpacked as null throws ArgumentNullException.
				var result = new Dictionary<object, object>((int)reader.Length);
				int count = (int)reader.Length;
				for(int i = 0; i < count; ++i) {
					var key = Unpack(reader);
					var value = Unpack(reader);
					result.Add(key, value);
				}
				return result;
			}
			}
			// Any prefix without a case above ends here.
			throw new System.FormatException();
		}
	}
}
