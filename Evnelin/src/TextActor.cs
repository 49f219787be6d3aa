namespace Evnelin
{
    /// <summary>
    /// The built-in actor kind for text, registered with the engine's actor types.
    /// </summary>
    public class TextActor : Actor
    {
    }
}
