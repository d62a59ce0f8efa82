/*
 * Paints a grey hint over an empty, unfocused text box after the normal paint. Focus changes and
 * hint changes force a repaint, so the hint appears and disappears at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    /// <summary>
    /// Text box that shows a grey hint while it is empty and has no focus. The hint is only drawn;
    /// Text stays empty.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string hint = string.Empty;

        [DefaultValue("")]
        public string Hint
        {
            get { return hint; }
            set
            {
                // A null hint is stored as empty, which the paint test treats as no hint.
                hint = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base paint runs first so the hint is drawn on top of it rather than painted
            // over.
            base.WndProc(ref m);

            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && hint.Length > 0)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    TextRenderer.DrawText(graphics, hint, Font, ClientRectangle, SystemColors.GrayText, BackColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}
