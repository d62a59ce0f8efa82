using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalviria.BAR.Console.APP.Tests
{
    /// <summary>
    /// Drives the console's forms as a user would, under Xvfb: a WinForms timer answers every
    /// message box (keeping its text) and hands other modal dialogs to Dialog.
    /// </summary>
    internal sealed class Ui : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Ui()
        {
            this.timer.Tick += this.Tick;
            this.timer.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        public Action<Form> Dialog { get; set; }

        /// <summary>
        /// Shows the form, so that its Load and Shown handlers run (Shown loads the lists and,
        /// with no back end listening, reports it), then forgets the messages of the opening.
        /// </summary>
        public T Open<T>(T form) where T : Form
        {
            form.Show();
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            this.Messages.Clear();
            return form;
        }

        public static void Close(Form form)
        {
            Set(form, "IsDirty", false);
            form.Close();
            form.Dispose();
        }

        public static T Get<T>(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, Members);
            return field != null ? (T)field.GetValue(target) : (T)target.GetType().GetProperty(name, Members).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetProperty(name, Members).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, Members).Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Whether the control lies wholly inside the client area of the window or page around it.
        /// </summary>
        public static bool Inside(Control area, Control control)
        {
            return area.RectangleToScreen(area.ClientRectangle).Contains(control.Parent.RectangleToScreen(control.Bounds));
        }

        public static void Click(object target, string handler)
        {
            Type args = handler.StartsWith("link") ? typeof(LinkLabelLinkClickedEventArgs) : typeof(EventArgs);
            Call(target, handler, null, args == typeof(EventArgs) ? EventArgs.Empty : new LinkLabelLinkClickedEventArgs(null));
        }

        /// <summary>
        /// A string of the console's own resources.
        /// </summary>
        public static string Resource(string name)
        {
            Type resources = typeof(Forms.BackupSet).Assembly.GetType("Zalviria.BAR.Console.APP.Properties.Resources");
            return (string)resources.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public void Dispose()
        {
            this.timer.Stop();
            this.timer.Dispose();
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    this.Messages.Add((string)form.GetType().GetField("msgbox_text", Members).GetValue(form));
                    form.Close();
                }
                else if (form.Modal && this.Dialog != null)
                {
                    this.Dialog(form);
                }
            }
        }
    }
}
