/*
 * Base view model that raises PropertyChanged; the Preserve attribute keeps its members from being
 * removed by the linker.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace CLUBAPP.ViewModels.SportsBooking
{
    [Microsoft.Maui.Controls.Internals.Preserve(AllMembers = true)]
    [DataContract]
    public class BaseViewModelNew : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when a setter calls this with no
        /// argument.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
