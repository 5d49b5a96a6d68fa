/*
 * Hooks the button's Clicked event while the behavior is attached and runs the bindable Command
 * with the button's BindingContext, which inside an item template is that row's item. The handler
 * is added in OnAttachedTo and removed in OnDetachingFrom, so a detached button no longer runs the
 * command.
 */
using System.Windows.Input;

namespace CLUBAPP.Behaviours
{
    /// <summary>
    /// Runs Command with the row's item when a button in an item template is clicked.
    /// ParentElement and ChildElement name the list and the row the button sits in.
    /// </summary>
    public class ItemTemplateButtonBehavior : Behavior<Button>
    {
        /// <summary>
        /// A bindable property, so Command can take a binding in XAML; with no command set, a click
        /// does nothing.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ItemTemplateButtonBehavior));
        public static readonly BindableProperty ParentElementProperty = BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(ItemTemplateButtonBehavior));
        public static readonly BindableProperty ChildElementProperty = BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(ItemTemplateButtonBehavior));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object ParentElement { get => GetValue(ParentElementProperty); set => SetValue(ParentElementProperty, value); }
        public object ChildElement { get => GetValue(ChildElementProperty); set => SetValue(ChildElementProperty, value); }

        protected override void OnAttachedTo(Button bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Clicked += OnClicked;
        }

        protected override void OnDetachingFrom(Button bindable)
        {
            bindable.Clicked -= OnClicked;
            base.OnDetachingFrom(bindable);
        }

        void OnClicked(object sender, EventArgs e)
        {
            // Sender is the attached button, and its BindingContext becomes the command parameter;
            // a null Command skips the call.
            Command?.Execute(((Button)sender).BindingContext);
        }
    }
}
