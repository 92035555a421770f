// Stand-in of the Plugin.Clipboard plug-in (no registry serves it here): the clipboard keeps its text.
namespace Plugin.Clipboard
{
    public class CrossClipboard
    {
        public static CrossClipboard Current { get; } = new CrossClipboard();

        public string Text { get; private set; }

        public void SetText(string text)
        {
            Text = text;
        }
    }
}
