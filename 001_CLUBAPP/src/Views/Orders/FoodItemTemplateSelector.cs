namespace CLUBAPP.Views.Orders
{
    using System;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;

    /// <summary>
    /// Represents template selector class for Accordion.
    /// </summary>
    /// <seealso cref="Microsoft.Maui.Controls.DataTemplateSelector" />
    public class FoodItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the accordion.
        /// </summary>
        public Syncfusion.Maui.Accordion.SfAccordion AccordionObj { get; set; }

        /// <summary>
        /// Gets or sets the template to be rendered if item is expanded.
        /// </summary>
        public DataTemplate? ExpandedTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template to be rendered if item is collapsed.
        /// </summary>
        public DataTemplate? CollapsedTemplate { get; set; }

        /// <summary>
        /// Select the data template based on the whether item is collapsed or expanded.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>Returns the expanded or collapsed data template based on the corresponding item is expanded or collapsed.</returns>
        /// <exception cref="ArgumentNullException">
        /// The exception is thrown when item is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// The exception is thrown when the <see cref="ExpandedTemplate" /> and
        ///  <see cref="CollapsedTemplate" /> is null.
        /// </exception>
        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            // Fails fast on a null item rather than picking a template for it.
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item), "The exception is thrown when item is null.");
            }

            // Both templates are required, because either one can be returned depending on the
            // expanded state.
            if (this.ExpandedTemplate is null || this.CollapsedTemplate is null)
            {
                throw new InvalidOperationException("Set the value for the ExpandedTemplate and CollapsedTemplate property.");
            }

            // Uses the collapsed template unless the accordion's ExpandedItems already contains
            // this item. AccordionObj must be assigned first, or this throws a
            // NullReferenceException.
            return AccordionObj.ExpandedItems.Contains(item) ? this.ExpandedTemplate : this.CollapsedTemplate;
        }
    }
}
