/*
 * Builds the master pane of a home page with a flyout menu. The constructor loads the XAML, binds
 * a nested view model holding three fixed menu entries, exposes the menu list through a public
 * field, and fills the profile picture and user name from UserInfo.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Views.HomeViews;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CLUBAPP.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePageMaster : ContentPage
	{
		public ListView ListView;
		public string USERNAME;

		public HomePageMaster()
		{
			InitializeComponent();

			BindingContext = new HomePageMasterViewModel();
			// This must follow InitializeComponent, because MenuItemsListView only exists after
			// the XAML is loaded.
			ListView = MenuItemsListView;
            ProfileImage.ImageSource = UserInfo.GetProfileImage();
            UserName.Text = UserInfo.GetUserName();
        }

		class HomePageMasterViewModel : INotifyPropertyChanged
		{
			/// <summary>
			/// The entries are added in the order About, Change Password, Logout, with Ids 4, 5 and
			/// 6, and each TargetType holds a page type.
			/// </summary>
			public ObservableCollection<HomePageMenuItem> MenuItems { get; set; }

			public HomePageMasterViewModel()
			{
				HomePageMenuItem about = new HomePageMenuItem
				{
					Id = 4, Title = "About Club", Icon = "ic_clubinfo.png", TargetType = typeof(AboutUs)
				};

				HomePageMenuItem changePassword = new HomePageMenuItem
				{
					Id = 5, Title = "Change Password", Icon = "ic_changepassword.png", TargetType = typeof(ChangePassword)
				};

				HomePageMenuItem logout = new HomePageMenuItem
				{
					Id = 6, Title = "Logout", Icon = "ic_logout.png", TargetType = typeof(ConfirmLogout)
				};

				MenuItems = new ObservableCollection<HomePageMenuItem>();
				MenuItems.Add(about);
				MenuItems.Add(changePassword);
				MenuItems.Add(logout);
			}

			#region INotifyPropertyChanged Implementation
			public event PropertyChangedEventHandler PropertyChanged;
			void OnPropertyChanged([CallerMemberName] string propertyName = "")
			{
				// With no handler attached, it returns without raising anything.
				if (PropertyChanged == null)
					return;

				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
			#endregion
		}
	}
}
