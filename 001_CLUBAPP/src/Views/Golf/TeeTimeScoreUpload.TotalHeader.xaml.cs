/*
 * Builds the header cell for the total column in code: a centred vertical stack holding one small
 * "TOT" label. Styles are looked up first in the resources of the elements passed in parentValues,
 * then in the application's resources.
 */
using System.Net.Http;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Models;

using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using CLUBAPP.Styles;
using ImageCircle.Forms.Plugin.Abstractions;

namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimeScoreUpload : ContentPage
    {
        private sealed partial class TotalHeaderTemplateLoader
        {
            /// <summary>
            /// Elements searched for a style, in order, where the first match wins; when this is
            /// null, the lookup goes straight to application resources.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var stack = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0, 2),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                var label = new Label
                {
                    Text = "TOT",
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start
                };
                // Text colour and FontSize are applied directly to the label, so they take
                // precedence over any setter in SmallTextStyle, even though the style is assigned
                // afterwards.
                label.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                label.Style = FindStyle("SmallTextStyle");
                label.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                stack.Children.Add(label);
                return stack;
            }

            private Style FindStyle(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return (Style)value;
                    }
                }
                // Hard cast: a value found under the key in either place that is not a Style
                // throws InvalidCastException.
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
