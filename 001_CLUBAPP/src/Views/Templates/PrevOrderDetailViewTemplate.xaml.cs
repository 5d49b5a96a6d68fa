/*
 * A Grid-based template control that exposes three object-typed bindable properties,
 * ParentBindingContext, ParentElement and ChildElement, so a containing page or list can hand
 * values into it through bindings. Its layout comes from the paired XAML, which is compiled ahead
 * of time and loaded in the constructor. The code here only stores and returns the three values.
 * It adds no change handling or validation of its own.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Maui;using Microsoft.Maui.Controls;using Microsoft.Maui.Controls.Xaml;using Microsoft.Maui.Graphics;using Microsoft.Maui.Controls.Shapes;namespace CLUBAPP.Views.Templates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrevOrderDetailViewTemplate : Grid
    {
        /// <summary>
        /// Each value is stored as object with a default of null, so it accepts anything. OneWay
        /// means values flow from a binding source into this control and not back. No validate,
        /// coerce or changed delegates are supplied, so setting a value triggers nothing in this
        /// class.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ParentBindingContextProperty = Microsoft.Maui.Controls.BindableProperty.Create(propertyName: "ParentBindingContext", returnType: typeof(object), declaringType: typeof(global::CLUBAPP.Views.Templates.PrevOrderDetailViewTemplate), defaultValue: default(object), defaultBindingMode: Microsoft.Maui.Controls.BindingMode.OneWay, validateValue: default(global::Microsoft.Maui.Controls.BindableProperty.ValidateValueDelegate), propertyChanged: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangedDelegate), propertyChanging: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangingDelegate), coerceValue: default(global::Microsoft.Maui.Controls.BindableProperty.CoerceValueDelegate), defaultValueCreator: default(global::Microsoft.Maui.Controls.BindableProperty.CreateDefaultValueDelegate));

        /// <summary>
        /// Registered the same way as ParentBindingContextProperty, so anything that reacts to this
        /// value has to come from bindings in the markup.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ParentElementProperty = Microsoft.Maui.Controls.BindableProperty.Create(propertyName: "ParentElement", returnType: typeof(object), declaringType: typeof(global::CLUBAPP.Views.Templates.PrevOrderDetailViewTemplate), defaultValue: default(object), defaultBindingMode: Microsoft.Maui.Controls.BindingMode.OneWay, validateValue: default(global::Microsoft.Maui.Controls.BindableProperty.ValidateValueDelegate), propertyChanged: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangedDelegate), propertyChanging: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangingDelegate), coerceValue: default(global::Microsoft.Maui.Controls.BindableProperty.CoerceValueDelegate), defaultValueCreator: default(global::Microsoft.Maui.Controls.BindableProperty.CreateDefaultValueDelegate));

        /// <summary>
        /// Also an unchecked object with a null default. The same OneWay rules apply as for the
        /// other two properties.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ChildElementProperty = Microsoft.Maui.Controls.BindableProperty.Create(propertyName: "ChildElement", returnType: typeof(object), declaringType: typeof(global::CLUBAPP.Views.Templates.PrevOrderDetailViewTemplate), defaultValue: default(object), defaultBindingMode: Microsoft.Maui.Controls.BindingMode.OneWay, validateValue: default(global::Microsoft.Maui.Controls.BindableProperty.ValidateValueDelegate), propertyChanged: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangedDelegate), propertyChanging: default(global::Microsoft.Maui.Controls.BindableProperty.BindingPropertyChangingDelegate), coerceValue: default(global::Microsoft.Maui.Controls.BindableProperty.CoerceValueDelegate), defaultValueCreator: default(global::Microsoft.Maui.Controls.BindableProperty.CreateDefaultValueDelegate));

        /// <summary>
        /// The accessors only wrap GetValue and SetValue. The binding engine calls SetValue
        /// directly, so any logic added inside these setters would be skipped for bound values.
        /// </summary>
        public object ParentBindingContext
        {
            get
            {
            return GetValue(ParentBindingContextProperty);
            }
            set
            {
            SetValue(ParentBindingContextProperty, value);
            }
        }

        public object ParentElement
        {
            get
            {
            return GetValue(ParentElementProperty);
            }
            set
            {
            SetValue(ParentElementProperty, value);
            }
        }
        
        public object ChildElement
        {
            get
            {
            return GetValue(ChildElementProperty);
            }
            set
            {
            SetValue(ChildElementProperty, value);
            }
        }
        
        /// <summary>
        /// InitializeComponent builds the children declared in the XAML. Any bindings the markup
        /// declares are attached only once it runs.
        /// </summary>
        public PrevOrderDetailViewTemplate()
        {
            InitializeComponent();
        }
    }
}
