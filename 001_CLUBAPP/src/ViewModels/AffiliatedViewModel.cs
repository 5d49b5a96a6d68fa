/*
 * Fetches the affiliated clubs once per load into a flat list, then filters and groups them by
 * country for display. A load replaces the flat list and re-sorts it. The switch command re-sorts
 * only the cached list, so changing AffType before calling it needs no network. A busy flag stops
 * overlapping loads.
 */
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    /// <summary>
    /// Loads the affiliated clubs and shows those of the chosen kind (India or international),
    /// grouped by country.
    /// </summary>
    public class AffiliatedViewModel : BaseViewModel
    {
        /// <summary>
        /// Both the default AffType and the match value for a club's country, so AffType set to
        /// anything else selects the non-India clubs.
        /// </summary>
        public readonly string INDIAN = "INDIA";

        public ObservableRangeCollection<AffiliatedClub> Affiliated { get; } = new();
        public ObservableRangeCollection<Grouping<string, AffiliatedClub>> AffiliatedGrouped { get; } = new();

        public AffiliatedViewModel() : base()
        {
            Title = "Affiliated Clubs";
            AffType = INDIAN;
        }

        private string _AffType;
        public string AffType
        {
            get => _AffType;
            set => SetProperty(ref _AffType, value);
        }

        private ICommand loadAffiliateCommand;
        public ICommand LoadAffiliateCommand =>
            loadAffiliateCommand ??= new Command<bool>(async (force) => await ExecuteLoadAffiliateAsync(force));

        private ICommand forceRefreshCommand;
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ??= new Command(async () => await ExecuteLoadAffiliateAsync(true));

        private ICommand switchCommand;
        /// <summary>
        /// The bool argument is ignored; grouping uses the current AffType.
        /// </summary>
        public ICommand SwitchCommand =>
            switchCommand ??= new Command<bool>((f) => SortAffiliated());

        void SortAffiliated()
        {
            // The country is trimmed and compared without case, so " india " counts as India. With
            // AffType "INDIA" only those clubs stay; otherwise all the rest stay, including clubs
            // with no country.
            var list = Affiliated.Where(a => (string.Equals((a.Country ?? "").Trim(), INDIAN, StringComparison.OrdinalIgnoreCase)) == (AffType == INDIAN));
            // Groups use the untrimmed Country as key, so "India" and "INDIA " become two separate
            // headings.
            AffiliatedGrouped.ReplaceRange(list.GroupBy(a => a.Country).Select(g => new Grouping<string, AffiliatedClub>(g.Key, g)));
        }

        private async Task<bool> ExecuteLoadAffiliateAsync(bool force = false)
        {
            if (IsBusy)
                return false;
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                // If the fetch throws, neither list is touched, the earlier results stay on screen
                // and the method still returns true.
                Affiliated.ReplaceRange(await App.ClubService.GetAffiliatedClubList());
                SortAffiliated();
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
            }
            return true;
        }

        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
    }
}
