namespace Evnelin
{
    /// <summary>
    /// Initial list sizes for the collections of new scenes and layers.
    /// </summary>
    public class Capacities
    {
        internal int memberActor = 32;
        internal int memberEffect = 4;
        internal int memberLayer = 8;
        internal int memberLayerPrimitive = 8;
    }
}
