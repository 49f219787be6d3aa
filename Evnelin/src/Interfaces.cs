namespace Evnelin
{
    /// <summary>
    /// An object that writes itself into and reads itself from an XML element.
    /// </summary>
    public interface IXmlTransform
    {
        void WriteXml(System.Xml.XmlElement element);
        void ReadXml(System.Xml.XmlElement element);
    }

    /// <summary>
    /// An object that writes itself to and reads itself from a binary stream.
    /// </summary>
    public interface IBinarySerializable
    {
        void BinarySerialize(System.IO.BinaryWriter writer);
        void BinaryDeserialize(System.IO.BinaryReader reader);
    }

    /// <summary>
    /// Marks an actor that is drawn with a Color and an Alpha.
    /// </summary>
    public interface IColorSupported
    {
    }
}
