/*
 * Formatting helpers for a RichTextBox: one turns markdown-style links into RTF hyperlink fields,
 * the other sizes the box to fit its text.
 */
using System.Text.RegularExpressions;

namespace CymeRel.Common;
internal class RichTextBoxHelper
{
    public static void MarkdownLinksToRtfLinks(RichTextBox richTextBox)
    {
        richTextBox.Rtf = Regex.Replace(richTextBox.Rtf, @"\[(.+?)\]\((.+?)\)", @"{{\field{\*\fldinst{HYPERLINK $2 }}{\fldrslt{$1\ul0\cf0}}}}");
    }

    public static void ResizeHeightToFitText(RichTextBox richTextBox)
    {
        using (Graphics graphics = richTextBox.CreateGraphics())
        {
            float height = graphics.MeasureString(richTextBox.Text, richTextBox.Font, richTextBox.Width).Height;
            // The height is scaled to 95% and truncated, so a measured 200.0 gives 190.
            richTextBox.Height = (int)(height * 0.95);
        }
    }
}
