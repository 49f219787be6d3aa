namespace Evnelin
{
    /// <summary>
    /// How a range moves from its start to its end value.
    /// </summary>
    public enum InterpolationMethod
    {
        Linear = 0,
        Cubic,
        CubicToLinear,
        LinearToCubic
    }

    /// <summary>
    /// Standard draws the frame once, scaled; Tiled repeats it 1:1 over Size times Scale.
    /// </summary>
    public enum SpriteActorMode
    {
        Standard = 0,
        Tiled
    }

    /// <summary>
    /// Simple draws straight onto the target; ExtraCompositing renders to its own target first.
    /// </summary>
    public enum CompositingMode
    {
        Simple = 0,
        ExtraCompositing
    }

    /// <summary>
    /// The tangents a curve timeline computes for its keys.
    /// </summary>
    public enum CurveTimelineMode
    {
        Cubic,
        Linear
    }

    public enum ShakeType
    {
        Random,
        ElasticHigh,
        ElasticMedium,
        ElasticLow
    }

    /// <summary>
    /// Filtered samples linearly; Unfiltered uses point sampling.
    /// </summary>
    public enum Quality
    {
        Filtered = 0,
        Unfiltered
    }

    /// <summary>
    /// UseGlobalSetting (also named InheritsFromProject) rounds only when the project's global
    /// layout rounding is on; ApplyRounding always rounds.
    /// </summary>
    public enum LayoutRoundingMethod
    {
        UseGlobalSetting = 0,
        ApplyRounding,
        InheritsFromProject = UseGlobalSetting
    }

    /// <summary>
    /// The nine handles of a box.
    /// </summary>
    public enum HandlePosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        Center,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public enum BlenderPreset
    {
        Alpha,
        Additive,
        Block,
        Maximum
    }

    /// <summary>
    /// The blending of older layer documents (element "Mode").
    /// </summary>
    public enum LayerMode
    {
        Alpha,
        Additive,
        Block,
        Maximum
    }

    /// <summary>
    /// Built-in images drawn by <see cref="EvnelinGame.DrawStockImage"/>.
    /// </summary>
    public enum StockImage
    {
        NoImage
    }
}
