namespace CLUBAPP.Controls
{
    /// <summary>
    /// A thin line between the sections of a card.
    /// </summary>
    public class SectionDivider : BoxView
    {
        public SectionDivider()
        {
            HeightRequest = 1;
            SetDynamicResource(ColorProperty, "Gray-200");
        }
    }
}
