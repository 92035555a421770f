/*
 * Adds a typed GetValue extension to BindableObject that casts the stored property value to T.
 */
namespace VELTEZA
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this Xamarin.Forms.BindableObject bindableObject, Xamarin.Forms.BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}
