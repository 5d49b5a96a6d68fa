namespace CLUBAPP.Controls
{
    /// <summary>
    /// The line under a header.
    /// </summary>
    public class HeaderDivider : BoxView
    {
        public HeaderDivider()
        {
            HeightRequest = 1;
            SetDynamicResource(ColorProperty, "Gray-300");
        }
    }
}
