/*
 * Builds and parses the framed layout used on the wire: a 4-byte length, an options byte, a
 * one-byte name length, the name bytes, then the payload. PackageMessage writes that layout and
 * gzip-compresses the payload only when compression makes it smaller. FromPackagedMessage reverses
 * it, checking the length against a hard limit and inflating compressed payloads. Compressed
 * payloads carry their own 4-byte uncompressed size ahead of the gzip data, so Decompress can
 * allocate its output up front.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

using Elvito.Lapis;

namespace Elvito.Lapis
{
	public struct MessageStructure
	{

		private const int compressionLevel = 6;

		/// <summary>
		/// Bit flags stored in the options byte at offset 4, and both may be set at once, e.g. 3
		/// for a compressed multi-message.
		/// </summary>
		[Flags]
		private enum Options : byte
		{
			None		= 0,	//0
			Compressed 	= 1,	//1
            MultiMessage = 2	//2
		}

		public string Name;
		public byte[] DataBlock;
		
		public static MessageStructure FromPackagedMessage(byte[] data, Encoding encoding, int dataBlockHardLimit)
		{
            MessageStructure result = new MessageStructure();
			
			// Input shorter than 8 bytes yields a default structure whose Name and DataBlock are
			// null, rather than an exception.
			if (data == null || data.Length < 8)
				return result;

			// The length counts every byte after the 4-byte prefix, as PackageMessage computes it.
			int length = BitConverter.ToInt32(data, 0);
			
			if (length > dataBlockHardLimit)
				throw new InvalidDataException("The data received was invalid, the message size was set to " + length + ", but the maximum hard limit is " + dataBlockHardLimit + ". This is usually an indication of data corruption or hacking.");
			
			int position = 4;
			
			Options options = (Options)data[position++];
			byte nameSize = data[position++];
			result.Name = encoding.GetString(data, position, nameSize);
			position += nameSize;

			bool compressed = ((byte)options & (byte)Options.Compressed) == (byte)Options.Compressed;
			
			// The payload runs from here to the end of data, whatever the length field said.
			result.DataBlock = new byte[data.Length - position];
			Array.Copy(data, position, result.DataBlock, 0, result.DataBlock.Length);
			
			// A compressed payload whose stored size is outside the hard limit comes back from
			// Decompress as null.
			if (compressed)
				result.DataBlock = Decompress(result.DataBlock, dataBlockHardLimit);
			
			return result;
		}


		public static byte[] PackageMessage(string name, bool compressed, bool isMultiMessage, Encoding encoder, byte[] serialized)
		{
			// Compress data if it makes it smaller
			byte[] compressSerialized;
			// If gzip does not shrink the payload, the flag is cleared, so the receiver reads the
			// payload as it is.
			if (compressed)
			{
				compressSerialized = Compress(serialized);
				if (compressSerialized.Length < serialized.Length)
					serialized = compressSerialized;
                else
                    compressed = false;
			}

			
			// Build final message
			int datalength = serialized.Length + 2 + name.Length;
			// The 2 in datalength covers the options and name-length bytes; e.g. a 4-character
			// name and a 10-byte payload give datalength 16 and a 20-byte result.
			byte[] result = new byte[datalength + 4];
			Options options = (Options)((compressed ? (byte)Options.Compressed : 0)
            | (isMultiMessage ? (byte)Options.MultiMessage : 0));
			
			Array.Copy(BitConverter.GetBytes(datalength), 0, result, 0, 4);
			
			int position = 4;
			result[position++] = (byte)(options);
			// Names are limited to 255 characters, since their length is stored in a single byte.
			result[position++] = (byte)name.Length;
			Array.Copy(Encoders.ANSIEncoder.GetBytes(name), 0, result, position, name.Length);
			position += name.Length;
			Array.Copy(serialized, 0, result, position, serialized.Length);

			return result;
		}



		private static byte[] Compress(byte[] data)
		{
			MemoryStream stream = null;
			GZipStream gzip = null;
			
			try
			{
				stream = new MemoryStream();
				
				// This is because GZipStream doesn't actually have a LENGTH
				stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
					
				gzip = new GZipStream(stream, CompressionMode.Compress, true);
				gzip.Write(data, 0, data.Length);
				gzip.Flush();
				// Closing the gzip stream before ToArray writes its final block; leaveOpen true
				// keeps the MemoryStream usable afterwards.
				gzip.Close();
				gzip = null;
				
				return stream.ToArray();
			}
			finally
			{
				if (gzip != null)
				{
					gzip.Close();
					gzip = null;
				}
				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
			}
		}

		private static byte[] Decompress(byte[] data, int hardLimit)
		{
			MemoryStream stream = null;
			GZipStream gzip = null;
			
			try
			{
				// Reads the size prefix that Compress wrote; the gzip data starts at offset 4.
				int outputLength = BitConverter.ToInt32(data, 0);
				stream = new MemoryStream(data);
				stream.Position = 4;
				

				
				// Sizes of zero or less, or at or above the hard limit, skip decompression and
				// fall through to return null.
				if (outputLength < hardLimit && outputLength > 0)
				{
					gzip = new GZipStream(stream, CompressionMode.Decompress, true);
					byte[] output = new byte[outputLength];
					int read = 0;
					int count;
					// Read may return fewer bytes than requested, so it loops until output is full
					// or the stream ends.
					while (read < output.Length && (count = gzip.Read(output, read, output.Length - read)) > 0)
						read += count;
					gzip.Flush();
					gzip.Close();
					gzip = null;
					
					return output;
				}
			}
			finally
			{
				if (gzip != null)
				{
					gzip.Close();
					gzip = null;
				}
				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
			}
			return null;
		}

        // Fast way to check if the message is a multimessage, check at slot+4
        public static bool PeekIsMultiMessage(byte[] data)
        {
            // Reads only the options byte, so callers can pick the multi-message path without
            // unpacking the name or payload.
            return data != null && data.Length > 4 && (data[4] & (byte)Options.MultiMessage) == (byte)Options.MultiMessage;
        }
	}

}
