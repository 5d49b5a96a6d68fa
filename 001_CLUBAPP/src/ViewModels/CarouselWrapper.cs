/*
 * Holds the data for carousel cards and the carousel's current slide position, so that a view can
 * bind to them. CarouselItem carries display values for one card, and only its Position raises
 * change notifications. CarouselWrapper groups those items with a SlidePosition that also
 * notifies. Any other value is picked up only when the view reads it.
 */
using System.ComponentModel;

namespace CLUBAPP.ViewModels
{
    public class CarouselItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Position; the setter compares against it, so assigning an equal value
        /// raises no event.
        /// </summary>
        private double _position;

        public string Title { get; set; }
        public int Price { get; set; }
        public string Name { get; set; }
        public string Description { get; set; } = "";
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Color BackgroundColor { get; set; }
        public string Type { get; set; }
        public ImageSource ImageSrc { get; set; }
        public int Rotation { get; set; }

        /// <summary>
        /// Only this property notifies, so changing any other item property after binding does not
        /// refresh the view.
        /// </summary>
        public double Position
        {
            get => _position;
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(nameof(Position));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name only when no argument is given; the setters here pass
        /// nameof explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class CarouselWrapper : INotifyPropertyChanged
    {
        private double _slidePosition;

        /// <summary>
        /// A plain List, so neither adding items nor replacing the list raises a notification to
        /// bound views.
        /// </summary>
        public List<CarouselItem> Items { get; set; } = new List<CarouselItem>();

        public event PropertyChangedEventHandler PropertyChanged;

        public double SlidePosition
        {
            get => _slidePosition;
            // Uses exact double comparison, so only a value that differs in any bit raises
            // PropertyChanged.
            set
            {
                if (_slidePosition != value)
                {
                    _slidePosition = value;
                    OnPropertyChanged(nameof(SlidePosition));
                }
            }
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
