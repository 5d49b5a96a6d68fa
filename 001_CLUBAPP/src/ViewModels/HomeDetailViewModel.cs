/*
 * Backs the home page: it sets the title to the club name, fills the carousel with one cached
 * image and reads the user's name and profile image from UserInfo. LoadData runs once from the
 * constructor and again through LoadMenuCommand, which runs it inside Task.Run. IsBusy stops
 * overlapping loads. GridMenuData and SelectedMenu are exposed for binding, and CarouselCommand
 * does nothing.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using System.Windows.Input;
namespace CLUBAPP.ViewModels
{
    public class HomeDetailViewModel : MvvmHelpers.BaseViewModel
    {
        private readonly INavigation navigation;
        /// <summary>
        /// ReplaceRange on these collections swaps the whole contents and raises one change
        /// notification instead of one per item.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<HomeGridModel> GridMenuData { get; } = new();
        public MvvmHelpers.ObservableRangeCollection<View> CarouselData { get; } = new();
        public HomeDetailViewModel(INavigation navigation)
        {
            Title = GlobalSetting.CLUBNAME;
            this.navigation = navigation;

            LoadData();

            CarouselCommand = new Command(() => { });
        }
        private string _UserName;
        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }
        private ImageSource _UserImage;
        public ImageSource UserImage
        {
            get => _UserImage;
            set => SetProperty(ref _UserImage, value);
        }

        public Command CarouselCommand { get; protected set; }

        /// <summary>
        /// Returns at once if a load is already running; errors while reading the image or user
        /// data are swallowed, so earlier values stay in place, and IsBusy is always cleared.
        /// </summary>
        public void LoadData()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // Because ReplaceRange clears the collection first, repeated loads leave exactly
                // one slide instead of adding more.
                CarouselData.ReplaceRange(new[]
                {
                    new FFImageLoading.Maui.CachedImage()
                    {

                        Source = "club1.jpg",
                        DownsampleToViewSize = true,
                        Aspect = Aspect.AspectFill
                    },
                });
                UserImage = UserInfo.GetProfileImage();
                UserName = UserInfo.GetUserName();

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        private HomeGridModel selectedMenu;
        public HomeGridModel SelectedMenu
        {
            get => selectedMenu;
            set => SetProperty(ref selectedMenu, value);
        }
        private ICommand loadMenuCommand;
        public ICommand LoadMenuCommand => loadMenuCommand ??
            (loadMenuCommand = new Command<bool>(async (f) => await ExecuteLoadMenuAsync(false)));

        /// <summary>
        /// Returns false only when a load is already running, and true otherwise, even if LoadData
        /// hit an error, since LoadData catches its own exceptions.
        /// </summary>
        private async Task<bool> ExecuteLoadMenuAsync(bool force = false)
        {
            if (IsBusy) { return false; }
            try
            {
                // This method does not set IsBusy itself; LoadData sets and clears it, and the
                // finally below clears it again.
                await Task.Run(() =>
                {
                    LoadData();
                });

            }
            catch (Exception)
            {

            }
            finally
            {
                IsBusy = false;
            }
            return true;
        }
    }
}
