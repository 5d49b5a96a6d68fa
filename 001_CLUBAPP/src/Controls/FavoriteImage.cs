/*
 * Image that gives a pulse animation when tapped. The first time its binding context changes, it
 * checks whether its first gesture recognizer is a tap. If so, it adds a handler that runs Grow on
 * the main thread. Grow scales the image up to 1.4 and back over two 75 ms steps, then queues a
 * second pulse.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Controls
{
    public class FavoriteImage : Image
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The flag ensures the tap handler is added only once, even when the binding context
            // changes again, for example when a view is reused.
            if (addedAnimation || this.GestureRecognizers.Count == 0)
                return;

            // The flag is set before the type check, so if the first recognizer is not a tap, no
            // handler is ever added.
            addedAnimation = true;

            if (!(this.GestureRecognizers[0] is TapGestureRecognizer tapped))
            return;

            tapped.Tapped += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Grow();
                });
            };
        }

        bool addedAnimation;

        public async Task Grow()
        {
            await this.ScaleTo(1.4, 75);
            await this.ScaleTo(1, 75);

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The continuation runs on the captured UI context, and any exceptions from
                    // this second pulse are caught and dropped.
                    this.ScaleTo(1.4, 75).ContinueWith(t =>
                    {
                        try
                        {
                            this.ScaleTo(1, 75);
                        }
                        catch { }
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                }
                catch { }
            });
        }
    }
}
