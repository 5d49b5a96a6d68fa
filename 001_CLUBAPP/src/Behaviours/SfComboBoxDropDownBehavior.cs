/*
 * Each time the combo box's selection changes, runs the bound Command with the combo box's
 * BindingContext rather than the selected value. That way one command shared by a list's rows
 * learns which row's item changed.
 */
using System.Windows.Input;
using Syncfusion.Maui.Inputs;

namespace CLUBAPP.Behaviours
{
    /// <summary>
    /// Runs Command with the row's item when the combo box in an item template selects a value.
    /// </summary>
    public class SfComboBoxDropDownBehavior : Behavior<SfComboBox>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfComboBoxDropDownBehavior));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        protected override void OnAttachedTo(SfComboBox bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDetachingFrom(SfComboBox bindable)
        {
            // Unhooking here lets a detached combo box stop calling into this behavior.
            bindable.SelectionChanged -= OnSelectionChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            // With no Command bound, nothing runs.
            Command?.Execute(((SfComboBox)sender).BindingContext);
        }
    }
}
