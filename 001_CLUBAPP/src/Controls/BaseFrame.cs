namespace CLUBAPP.Controls
{
    /// <summary>
    /// A Frame with its border and clipping set in XAML.
    /// </summary>
    public class BaseFrame : Frame
    {
    }
}
