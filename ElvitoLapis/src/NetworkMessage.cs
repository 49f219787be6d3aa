using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Elvito.Lapis
{
	/// <summary>
	/// Base class of every message sent between a client and a server. The public instance fields
	/// of a message are its data, serialized in declaration order.
	/// </summary>
	public abstract class NetworkMessage
	{
		/// <summary>
		/// The name the message is sent and registered under.
		/// </summary>
		public string TypeName { get { return GetType().Name; } }

		private FieldInfo[] Fields
		{
			get { return GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray(); }
		}

		/// <summary>
		/// Serializes the fields of the message.
		/// </summary>
		public byte[] Serialize()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream, Encoders.ANSIEncoder))
				{
					SerializeFields(writer);
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Writes the public fields to the writer.
		/// </summary>
		public virtual void SerializeFields(BinaryWriter writer)
		{
			foreach (FieldInfo field in Fields)
			{
				Type type = field.FieldType;
				object value = field.GetValue(this);

				if (type == typeof(string))
				{
					writer.Write(value != null);
					if (value != null)
						writer.Write((string)value);
				}
				else if (type == typeof(byte[]))
				{
					byte[] bytes = (byte[])value;
					writer.Write(bytes == null ? -1 : bytes.Length);
					if (bytes != null)
						writer.Write(bytes);
				}
				else if (type == typeof(int)) writer.Write((int)value);
				else if (type == typeof(short)) writer.Write((short)value);
				else if (type == typeof(byte)) writer.Write((byte)value);
				else if (type == typeof(bool)) writer.Write((bool)value);
				else if (type == typeof(long)) writer.Write((long)value);
				else if (type == typeof(Color)) writer.Write(((Color)value).ToArgb());
				else if (type == typeof(Point))
				{
					Point point = (Point)value;
					writer.Write(point.X);
					writer.Write(point.Y);
				}
				else if (type == typeof(Rectangle))
				{
					Rectangle rectangle = (Rectangle)value;
					writer.Write(rectangle.X);
					writer.Write(rectangle.Y);
					writer.Write(rectangle.Width);
					writer.Write(rectangle.Height);
				}
				else
					throw new LapisException("The field " + field.Name + " of " + TypeName + " has the type " + type.Name + ", which cannot be serialized.");
			}
		}

		/// <summary>
		/// Reads the public fields from the reader, in the order SerializeFields wrote them.
		/// </summary>
		public virtual void DeserializeFields(BinaryReader reader)
		{
			foreach (FieldInfo field in Fields)
			{
				Type type = field.FieldType;
				object value;

				if (type == typeof(string)) value = reader.ReadBoolean() ? reader.ReadString() : null;
				else if (type == typeof(byte[]))
				{
					int length = reader.ReadInt32();
					value = length < 0 ? null : reader.ReadBytes(length);
				}
				else if (type == typeof(int)) value = reader.ReadInt32();
				else if (type == typeof(short)) value = reader.ReadInt16();
				else if (type == typeof(byte)) value = reader.ReadByte();
				else if (type == typeof(bool)) value = reader.ReadBoolean();
				else if (type == typeof(long)) value = reader.ReadInt64();
				else if (type == typeof(Color)) value = Color.FromArgb(reader.ReadInt32());
				else if (type == typeof(Point)) value = new Point(reader.ReadInt32(), reader.ReadInt32());
				else if (type == typeof(Rectangle)) value = new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
				else
					throw new LapisException("The field " + field.Name + " of " + TypeName + " has the type " + type.Name + ", which cannot be deserialized.");

				field.SetValue(this, value);
			}
		}

		/// <summary>
		/// Reads one packaged message. Returns null when its type is not registered or it holds no data.
		/// </summary>
		public static NetworkMessage DeserializeSingle(byte[] data, Dictionary<string, Type> types, Encoding encoding, int hardLimit)
		{
			MessageStructure structure = MessageStructure.FromPackagedMessage(data, encoding, hardLimit);
			Type type;
			if (structure.Name == null || structure.DataBlock == null || !types.TryGetValue(structure.Name, out type))
				return null;

			NetworkMessage message = (NetworkMessage)Activator.CreateInstance(type);
			using (BinaryReader reader = new BinaryReader(new MemoryStream(structure.DataBlock), Encoders.ANSIEncoder))
			{
				message.DeserializeFields(reader);
			}
			return message;
		}

		/// <summary>
		/// Sends this message through the client.
		/// </summary>
		public void Send(Client client, bool compress = false)
		{
			client.Send(this, compress);
		}

		/// <summary>
		/// Sends this message through the client, then closes it after the timeout.
		/// </summary>
		public void SendAndClose(Client client, bool compress = false, int timeoutMilliseconds = 1000)
		{
			client.SendAndClose(this, compress, timeoutMilliseconds);
		}
	}
}
