/*
 * Batches several messages of one type into a single packaged frame with the multi-message flag
 * set. Send writes each message's fields behind its own 4-byte length, then packages the whole
 * block under the first message's type name. DeserializeMulti looks that name up in the given type
 * table and reads the length-prefixed entries back into new instances until the payload is used
 * up.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Elvito.Lapis;

namespace Elvito.Lapis
{
	public class MultiMessage : List<NetworkMessage>
	{

		/// <summary>
		/// Taken from the first element only; an empty list reports null.
		/// </summary>
		public Type MessageType
		{
			get
			{
				if (Count > 0)
					return this[0].GetType();
				else
					return null;
			}
		}

		public void Send(Client client, bool compressed = false)
		{
			// An empty batch sends nothing, since the frame name comes from this[0].
			if (Count == 0)
				return;
			MemoryStream sendStream = null;
			BinaryWriter writer = null;
			try
			{
				sendStream = new MemoryStream(32 * Count);
				writer = new BinaryWriter(sendStream, Encoders.ANSIEncoder);
				foreach (NetworkMessage message in this)
				{
					int lengthPos = (int) sendStream.Position;
					// Writes a placeholder length that is patched once the message's size is
					// known; e.g. a message starting at position 0 that leaves the stream at 14
					// gets length 10.
					writer.Write(0);
					message.SerializeFields(writer);
					int newPos = (int) sendStream.Position;
					sendStream.Position = lengthPos;
					writer.Write(newPos - (lengthPos + 4));
					sendStream.Position = newPos;
				}
				writer.Flush();

				// The true argument sets the multi-message flag, which receivers can test with
				// PeekIsMultiMessage.
				client.SendRaw(MessageStructure.PackageMessage(this[0].TypeName, compressed, true, client.TextEncoder, sendStream.ToArray()));
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
					writer = null;
				}
				if (sendStream != null)
				{
					sendStream.Close();
					sendStream = null;
				}
			}
		}

		
		public static MultiMessage DeserializeMulti(Client client, byte[] data, Dictionary<string, Type> types)
		{
			MessageStructure structure = MessageStructure.FromPackagedMessage(data, client.TextEncoder, client.MessageSizeHardLimit);
			// An unknown name returns null without creating any messages.
			if (types.ContainsKey(structure.Name))
			{
				MultiMessage result = new MultiMessage();
				Type type = types[structure.Name];
				
				NetworkMessage message = null;
				
				int length;
				MemoryStream multiMessageStream = null;
				BinaryReader reader = null;
				try
				{
					multiMessageStream = new MemoryStream(structure.DataBlock, true);
					reader = new BinaryReader(multiMessageStream, Encoders.ANSIEncoder);
					int streamLength = (int) multiMessageStream.Length;
					while (multiMessageStream.Position < streamLength)
					{
						length = reader.ReadInt32();
						// An entry claiming more bytes than remain makes the whole call return
						// null, dropping the entries already read.
						if (length <= (streamLength - multiMessageStream.Position))
						{
							try
							{
								message = (NetworkMessage) Activator.CreateInstance(type);
							}
							catch
							{
								// Types without a usable parameterless constructor fail here;
								// under a debugger a dialog is shown before the exception is
								// rethrown.
								if (System.Diagnostics.Debugger.IsAttached)
									System.Windows.Forms.MessageBox.Show("MultiMessage: Unable to create instance of type: " + structure.Name, "DEBUG MESSAGE: No Default Constructor???", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
								throw;
							}
							
							// The length is not passed on, so DeserializeFields must consume
							// exactly its entry's bytes for the next ReadInt32 to land on the
							// following prefix.
							message.DeserializeFields(reader);
							result.Add(message);
						}
						else
							return null;
					}
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
						reader = null;
					}
					if (multiMessageStream != null)
					{
						multiMessageStream.Close();
						multiMessageStream = null;
					}
				}
				
				return result;
			}
			return null;

		}

	}

}
