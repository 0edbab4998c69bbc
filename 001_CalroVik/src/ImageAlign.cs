namespace CalroVik
{
    /// <summary>
    /// Where an image sits across its area.
    /// </summary>
    public enum ImageAlign
    {
        CENTER = 0,
        LEFT = 1,
        RIGHT = 2
    }
}
