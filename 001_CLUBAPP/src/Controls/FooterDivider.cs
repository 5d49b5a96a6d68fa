namespace CLUBAPP.Controls
{
    /// <summary>
    /// The line that closes a card.
    /// </summary>
    public class FooterDivider : BoxView
    {
        public FooterDivider()
        {
            HeightRequest = 1;
            SetDynamicResource(ColorProperty, "Gray-300");
        }
    }
}
