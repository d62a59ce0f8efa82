using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Places the controls of the small editor windows: a label and its input on one row, rows
    /// 30 pixels apart, and buttons along the bottom right.
    /// </summary>
    internal static class FormLayout
    {
        public const int Left = 12;
        public const int LabelWidth = 130;
        public const int RowHeight = 30;

        /// <summary>
        /// Adds the label and the control at row y and returns the y of the next row.
        /// </summary>
        public static int AddRow(Control parent, string label, Control control, int y, int width = 260)
        {
            Label caption = new Label();
            caption.AutoSize = false;
            caption.Location = new Point(Left, y + 3);
            caption.Size = new Size(LabelWidth, 20);
            caption.Text = label;
            control.Location = new Point(Left + LabelWidth, y);
            control.Width = width;
            parent.Controls.Add(caption);
            parent.Controls.Add(control);
            return y + Math.Max(RowHeight, control.Height + 6);
        }

        /// <summary>
        /// Adds a button whose right edge is right pixels from the parent's right edge.
        /// </summary>
        public static Button AddButton(Control parent, string text, int right, int y, EventHandler click)
        {
            Button button = new Button();
            button.Size = new Size(80, 26);
            button.Location = new Point(parent.ClientSize.Width - right - button.Width, y);
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button.Text = text;
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Sets the common look of an editor window of the given client size.
        /// </summary>
        public static void SetDialog(Form form, int width, int height)
        {
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
