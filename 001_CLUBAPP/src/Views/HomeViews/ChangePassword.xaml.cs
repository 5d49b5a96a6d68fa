/*
 * Code-behind for a password-change page. The constructor binds a new view model and chains the
 * Return key from the old, to the new, to the confirm entry. Three click handlers each toggle one
 * entry's masking and swap the tapped button's icon. Back presses pop the Shell stack.
 */
namespace CLUBAPP.Views.HomeViews
{
    public partial class ChangePassword : ContentPage
    {
        ViewModels.ChangePasswordViewModel vm;
        /// <summary>
        /// Casts BindingContext once and caches it; yields null if the context is another type.
        /// </summary>
        private ViewModels.ChangePasswordViewModel ViewModel => vm ?? (vm = BindingContext as ViewModels.ChangePasswordViewModel);

        public ChangePassword()
        {
            InitializeComponent();

            BindingContext = new ViewModels.ChangePasswordViewModel();

            // Completed fires on Return, moving focus forward; the confirm field gets no such
            // handler.
            txtOldPass.Completed += (sender, e) => txtNewPass.Focus();

            txtNewPass.Completed += (sender, e) => txtConfirmPass.Focus();
        }

        protected override bool OnBackButtonPressed()
        {
            Shell.Current.Navigation.PopAsync();
            // Returning true marks the press handled, so only the PopAsync navigation runs.
            return true;
        }

        private void HideShowCurrentPassword_ClickedAsync(object sender, EventArgs e)
        {
            ImageButton obj = sender as ImageButton;

            // The hide icon shows while text is visible and the show icon while masked.
            if (txtOldPass.IsPassword == true)
            {
                obj.Source = ImageSource.FromFile("ic_hidepass.png");
                txtOldPass.IsPassword = false;
            }
            else
            {
                obj.Source = ImageSource.FromFile("ic_showpass.png");
                txtOldPass.IsPassword = true;
            }
        }
        /// <summary>
        /// Same toggle as above, for the new-password entry.
        /// </summary>
        private void HideShowNewPassword_ClickedAsync(object sender, EventArgs e)
        {
            ImageButton obj = sender as ImageButton;

            if (txtNewPass.IsPassword == true)
            {
                obj.Source = ImageSource.FromFile("ic_hidepass.png");
                txtNewPass.IsPassword = false;
            }
            else
            {
                obj.Source = ImageSource.FromFile("ic_showpass.png");
                txtNewPass.IsPassword = true;
            }
        }
        /// <summary>
        /// Same toggle, for the confirm entry.
        /// </summary>
        private void HideShowConfirmPassword_ClickedAsync(object sender, EventArgs e)
        {
            ImageButton obj = sender as ImageButton;

            if (txtConfirmPass.IsPassword == true)
            {
                obj.Source = ImageSource.FromFile("ic_hidepass.png");
                txtConfirmPass.IsPassword = false;
            }
            else
            {
                obj.Source = ImageSource.FromFile("ic_showpass.png");
                txtConfirmPass.IsPassword = true;
            }
        }
    }
}
