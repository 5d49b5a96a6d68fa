/*
 * Describes a sport with its icon, per-slot limits for members, guests and players, session
 * length, and booking and cancellation lead times. It also has a selection marker that notifies
 * bound views when it changes.
 */
using MvvmHelpers;
using Newtonsoft.Json;
using System;
using System.IO;

namespace CLUBAPP.Models.SportsBooking
{
    public class SportsTypeMaster : BaseViewModel
    {

        public int SportId { get; set; }
        public string SportName { get; set; }
        public string SportImage { get; set; }

        public int NoOfMemberPerSlot { get; set; }
        public int NoOfGuestPerSlot { get; set; }
        public int MIN_PLAYER_PER_SLOT { get; set; }
        public int MAX_PLAYER_PER_SLOT { get; set; }
        public int SessionDuration { get; set; }
        public int AdvBookingBeforeHrs { get; set; }
        public int CancelBeforeMinutes { get; set; }

        /// <summary>
        /// Decodes SportImage on every read; a missing value or invalid Base64 falls back to
        /// no_image.jpg.
        /// </summary>
        [JsonIgnore]
        public ImageSource SportsIcon
        {
            get
            {
                try
                {
                    if (SportImage != null & !string.IsNullOrEmpty(SportImage))
                    {
                        var stream = new MemoryStream(Convert.FromBase64String(SportImage));
                        return ImageSource.FromStream(() => stream);
                    }

                    return ImageSource.FromFile("no_image.jpg");
                }
                catch { }

                return ImageSource.FromFile("no_image.jpg");

            }
        }


        /// <summary>
        /// The selection is text starting as "NO", not a bool. SetProperty from the base class
        /// raises PropertyChanged when the value changes.
        /// </summary>
        private string isSelected = "NO";

        [JsonIgnore]
        public string IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
    }

}
