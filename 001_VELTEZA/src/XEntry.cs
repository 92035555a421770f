/*
 * An Entry subclass that carries extra display settings. It has bindable string sources for a left
 * icon, a right icon and a background, and bindable flags for multiline and right alignment, all
 * stored through GetValue and SetValue. The four padding integers are plain auto-properties, so
 * they cannot be binding targets or be set by styles. A separate integer, drawableValue, works as
 * a signal: each assignment stores the number and then passes it to the drawableClick subscribers.
 */
using System;
using Xamarin.Forms;
namespace VELTEZA
{
    //For Entry controls in screen which has different functionality.It has facility to provide icon at both sides
    public class XEntry: Entry
    {
        /// <summary>
        /// Every string and bool bindable property here defaults to null or false and binds
        /// two-way, so a bound source sees changes made on the control as well.
        /// </summary>
        public static readonly BindableProperty LeftIconSourceProperty =
        BindableProperty.Create("LeftIconSource", typeof(string), typeof(XEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty RightIconSourceProperty =
           BindableProperty.Create("RightIconSource", typeof(string), typeof(XEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty BackgroundSourceProperty =
           BindableProperty.Create("BackgroundSource", typeof(string), typeof(XEntry), null, BindingMode.TwoWay);

        /// <summary>
        /// This is registered under the name drawableValue with a default of 0. The drawableValue
        /// property below keeps its value in _drawableValue, not through this bindable property, so
        /// setting one does not change the other.
        /// </summary>
        public static readonly BindableProperty DrawableClickProperty =
            BindableProperty.Create("drawableValue", typeof(int), typeof(XEntry), 0, BindingMode.TwoWay);

        public static readonly BindableProperty MultilineProperty =
           BindableProperty.Create("IsMultiline", typeof(bool), typeof(XEntry), false, BindingMode.TwoWay);

        public static readonly BindableProperty RightAlingProperty =
           BindableProperty.Create("IsAlignRight", typeof(bool), typeof(XEntry), false, BindingMode.TwoWay);

        public bool IsAlignRight
        {
            get { return (bool)GetValue(RightAlingProperty); }
            set { SetValue(RightAlingProperty, value); }
        }

        public bool IsMultiline
        {
            get { return (bool)GetValue(MultilineProperty); }
            set { SetValue(MultilineProperty, value); }
        }

        public string LeftIconSource
        {
            get { return (string)GetValue(LeftIconSourceProperty); }
            set { SetValue(LeftIconSourceProperty, value); }
        }

        public string RightIconSource
        {
            get { return (string)GetValue(RightIconSourceProperty); }
            set { SetValue(RightIconSourceProperty, value); }
        }

        public string BackgroundSource
        {
            get { return (string)GetValue(BackgroundSourceProperty); }
            set { SetValue(BackgroundSourceProperty, value); }
        }

        //For each side we can manage the padding around icon
        public int LeftPad
        {
            get;
            set;
        }

        public int TopPad
        {
            get;
            set;
        }

        public int RightPad
        {
            get;
            set;
        }

        public int BottomPad
        {
            get;
            set;
        }

        int _drawableValue;
        /// <summary>
        /// Subscribers receive the newly assigned number; the event is raised on every set, even
        /// when the value is unchanged.
        /// </summary>
        public event EventHandler<int> drawableClick;
        //Setting the value raises the drawableClick event
        public int drawableValue
        {
            get
            {
                return _drawableValue;
            }
            set
            {
                _drawableValue = value;
                // The event is null when nobody has subscribed, and invoking it then would throw,
                // so this check skips raising it.
                if (drawableClick != null)
                    drawableClick(this, value);
            }
        }
    }
}
