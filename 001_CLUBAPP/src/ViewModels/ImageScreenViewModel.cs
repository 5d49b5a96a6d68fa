/*
 * Holds an image and a title for a screen that shows one picture. The constructor sets both
 * through SetProperty, which raises PropertyChanged when a value changes.
 */
using MvvmHelpers;

namespace CLUBAPP.ViewModels
{
    public class ImageScreenViewModel:BaseViewModel
    {
        private ImageSource _ScreenImage;
        public ImageSource ScreenImage
        {
            get { return _ScreenImage; }
            set
            {
                SetProperty(ref _ScreenImage, value);

            }
        }
        private string _ScreenTitle;
        public string ScreenTitle
        {
            get { return _ScreenTitle; }
            set
            {
                SetProperty(ref _ScreenTitle, value);

            }
        }
        /// <summary>
        /// Both arguments are stored as given, with no null check.
        /// </summary>
        public ImageScreenViewModel(ImageSource img,string title) {
            ScreenImage = img;
            ScreenTitle = title;
        }
    }
}
