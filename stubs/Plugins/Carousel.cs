// Stand-in of the CarouselView.FormsPlugin plug-in (no registry serves it here): a carousel that shows
// the item at Position, built from ItemTemplate.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public static class CarouselViewExtensions
    {
        public static int GetCount(this IEnumerable source)
        {
            return source.Cast<object>().Count();
        }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), propertyChanged: Refresh);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), propertyChanged: Refresh);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, propertyChanged: Refresh);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public bool AnimateTransition { get; set; }
        public IndicatorsShape IndicatorsShape { get; set; }
        public Color IndicatorsTintColor { get; set; }
        public int InterPageSpacing { get; set; }
        public CarouselViewOrientation Orientation { get; set; }
        public bool ShowIndicators { get; set; }

        /// <summary>
        /// Only the item at Position is built from ItemTemplate and shown as Content, and the plain
        /// properties above change nothing here; the real plug-in renders every item as a swipeable
        /// page and draws indicators from those properties.
        /// </summary>
        private static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            var item = carousel.ItemsSource?.Cast<object>().ElementAtOrDefault(carousel.Position);
            if (item == null || carousel.ItemTemplate == null)
            {
                carousel.Content = null;
                return;
            }
            var view = carousel.ItemTemplate.CreateContent() as View;
            if (view != null)
            {
                view.BindingContext = item;
            }
            carousel.Content = view;
        }
    }
}
