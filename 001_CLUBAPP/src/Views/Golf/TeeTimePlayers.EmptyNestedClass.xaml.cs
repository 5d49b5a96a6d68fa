/*
 * Disables nullable annotations and nests an empty private sealed class in the compiled page.
 */
#nullable disable

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimePlayers : ContentPage
{
    private sealed class pl
    {
        /// <summary>
        /// Constructor does no work, so instances carry no state.
        /// </summary>
        public pl()
        {
        }
    }
}
