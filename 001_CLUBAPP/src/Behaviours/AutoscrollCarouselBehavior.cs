namespace CLUBAPP.Behaviours
{
    /// <summary>
    /// Moves a CarouselView on to its next item every Delay milliseconds, and from the last item
    /// back to the first.
    /// </summary>
    public class AutoscrollCarouselBehavior : Behavior<CarouselView>
    {
        IDispatcherTimer timer;

        public int Delay { get; set; } = 3000;

        protected override void OnAttachedTo(CarouselView bindable)
        {
            base.OnAttachedTo(bindable);
            timer = bindable.Dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromMilliseconds(Delay);
            timer.Tick += (s, e) =>
            {
                int count = bindable.ItemsSource?.Cast<object>().Count() ?? 0;
                if (count > 0)
                    bindable.Position = (bindable.Position + 1) % count;
            };
            timer.Start();
        }

        protected override void OnDetachingFrom(CarouselView bindable)
        {
            timer?.Stop();
            base.OnDetachingFrom(bindable);
        }
    }
}
