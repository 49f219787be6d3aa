/*
 * Reassembles a byte stream into whole frames: each call appends new data to what was left over,
 * then cuts out every complete length-prefixed message. A length of -1 or -2 is a bare ping or
 * pong marker with no body, reported through the out flags. Bytes of an unfinished frame stay in
 * the buffer for the next call.
 */
using System;
using System.Collections.Generic;

namespace Elvito.Lapis
{
	public class NetworkBuffer
	{
        private byte[] buffer;

        /// <summary>
        /// Returns null when no complete message is available; each returned array keeps its 4-byte
        /// length prefix, the layout FromPackagedMessage expects.
        /// </summary>
        public List<byte[]> Add(byte[] data, out bool ping, out bool pong)
        {
            ping = false;
            pong = false;

            buffer = CombineArrays(buffer, data);

            List<byte[]> results = null;

            // pos marks the end of the last fully consumed frame or marker; everything before it
            // is dropped after the scan.
            int pos = 0;

            if (buffer != null && buffer.Length >= 4)
            {
                int i = 0;
                while (true)
                {
                    // E.g. a 13-byte buffer holding length 6, its 6 bytes, then 3 bytes of the
                    // next prefix yields one 10-byte message and keeps the 3 bytes.
                    if ((i + 4) > buffer.Length)
                        break;

                    int length = BitConverter.ToInt32(buffer,i);

                    i += 4;

                    if (length == -1)
                    {
                        ping = true;
                        pos = i;
                        continue;
                    }
                    else if (length == -2)
                    {
                        pong = true;
                        pos = i;
                        continue;
                    }

                    // Zero is accepted and yields a 4-byte entry; only values below -2 are
                    // rejected.
                    if (length < -2)
                        throw new InvalidOperationException("The buffer is corrupt. A zero length message or negative length message was found in the input stream.");

                    // Keeps length + 4 from overflowing int when the result array is allocated.
                    if (length > int.MaxValue - 4)
                        throw new InvalidOperationException("The buffer is corrupt. A message length too large to be buffered was found in the input stream.");


                        

                    // If the prefix says 20 but only 8 bytes follow, the scan stops and those 12
                    // bytes, prefix included, wait for more data.
                    if (length > (buffer.Length - i))
                        break;

                    byte[] result = new byte[length + 4];

                    // Copy the length data into the result
                    Array.Copy(buffer, i - 4, result, 0, length + 4);

                    i = i + length;

                    pos = i;

                    // Initialize the list
                    if (results == null)
                        results = new List<byte[]>();

                    // Add the result data to the list
                    results.Add(result);

                }

            }


			if (pos > 0)
            {
                byte[] newbuffer = new byte[buffer.Length - pos];
                Array.Copy(buffer, pos, newbuffer, 0, buffer.Length - pos);
                buffer = newbuffer;
            }


            return results;
        }


		public static byte[] CombineArrays(byte[] input, byte[] attach)
        {
            // Never returns null: missing data on both sides gives an empty array, and an empty
            // input returns attach itself without copying.
            if (attach == null || attach.Length == 0)
                return input == null ? new byte[0] : input;

            if (input == null || input.Length == 0)
                return attach;

            var combined = new byte[input.Length + attach.Length];

            Array.Copy(input, 0, combined, 0, input.Length);
            Array.Copy(attach, 0, combined, input.Length, attach.Length);

            return combined;
        }

	}


}
