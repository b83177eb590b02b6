namespace GarviTo.MediaMaster.Tools
{
    /// <summary>
    /// A tool that paints
    /// </summary>
    public abstract class BrushTool : Tool
    {
    }
}
