namespace GarviTo.MediaMaster.UI
{
    public enum IconSize
    {
        Large,
        Small
    }

    /// <summary>
    /// An axis of a colour space: the space's id in bits 0x70, the axis in the low nibble
    /// (see <see cref="ColorAxisMethods"/>)
    /// </summary>
    public enum ColorAxis : byte
    {
        None = 0x00,
        Alpha = 0x0F,
        Hue = 0x20,
        Saturation = 0x21,
        Value = 0x22,
        LABColorSpace_L = 0x40,
        LABColorSpace_A = 0x41,
        LABColorSpace_B = 0x42
    }

    public enum UpdateStatus
    {
        None,
        Connecting,
        Communicating
    }

    public enum UpdatesAvailable
    {
        Unknown,
        None,
        New,
        Important,
        Checking
    }

    public enum MessagePriority
    {
        Low,
        Normal,
        High
    }
}

namespace GarviTo.MediaMaster.Windows
{
    /// <summary>
    /// Whether a file browser opens or saves; the accept button shows the name
    /// </summary>
    public enum FileBrowserType
    {
        Open,
        Save
    }

    public enum UpdateImportance
    {
        Optional,
        Important
    }
}
