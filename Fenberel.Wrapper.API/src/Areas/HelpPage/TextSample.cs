namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    /// <summary>
    /// A sample shown as plain text on a help page.
    /// </summary>
    public class TextSample
    {
        public TextSample(string text)
        {
            this.Text = text;
        }

        public string Text { get; private set; }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
