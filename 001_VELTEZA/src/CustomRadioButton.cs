/*
 * Button acting as a radio option: every click sets its Checked bindable property to true, and the
 * property's change callback passes the new value to CheckedChanged handlers.
 */
using System;
using Xamarin.Forms;

namespace VELTEZA
{
    /// <summary>
    /// Radio button: a tap checks it and raises CheckedChanged; the page unchecks its twin.
    /// </summary>
    public class CustomRadioButton : Button
    {
        public static readonly BindableProperty CheckedProperty =
           BindableProperty.Create("Checked", typeof(bool), typeof(CustomRadioButton), false, BindingMode.TwoWay,
               propertyChanged: (bindable, oldValue, newValue) => ((CustomRadioButton)bindable).CheckedChanged.Invoke(bindable, (bool)newValue));

        public event EventHandler<EventArgs<bool>> CheckedChanged;

        public CustomRadioButton()
        {
            // A click on a button that is already checked stores the same value, so the change
            // callback does not run and CheckedChanged is not raised again.
            Clicked += (sender, e) => Checked = true;
        }

        public bool Checked
        {
            get { return this.GetValue<bool>(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public string DefaultText
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
