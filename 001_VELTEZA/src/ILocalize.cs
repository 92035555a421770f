using System.Globalization;

namespace VELTEZA
{
    /// <summary>
    /// The phone's language: English by default, Hindi ("hi") when the user picks it.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        CultureInfo GetCurrentCultureInfo(string code);
        void ChangeLocale(string code);
        void SetLocale();
    }
}
