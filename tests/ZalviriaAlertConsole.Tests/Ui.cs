using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ZalviriaAlertConsole.Tests
{
    /// <summary>
    /// Drives the console's windows as a user would, under Xvfb: a WinForms timer answers every
    /// message box with Answer and keeps its text; the windows are internal to the console, so
    /// they are reached by name.
    /// </summary>
    internal sealed class Ui : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly HashSet<Form> answered = new HashSet<Form>();

        public Ui()
        {
            this.Answer = "OK";
            this.timer.Tick += this.Tick;
            this.timer.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The button pressed on message boxes: OK, Yes or No.
        /// </summary>
        public string Answer { get; set; }

        public static Form New(string name, params object[] args)
        {
            Type type = Assembly.Load("Zalviria.Alert.Console.APP").GetType("Zalviria.Alert.Console.APP.Forms." + name, true);
            return (Form)Activator.CreateInstance(type, Members | BindingFlags.CreateInstance, null, args, null);
        }

        /// <summary>
        /// Shows the form and lets its Load and Shown handlers run.
        /// </summary>
        public T Open<T>(T form) where T : Form
        {
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Members).GetValue(target);
        }

        /// <summary>
        /// Runs the named handler or method of the form, as the control wired to it does.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, Members).Invoke(target, args);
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
            Call(target, handler, null, EventArgs.Empty);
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
                if (form.GetType().Name == "MessageBoxForm" && this.answered.Add(form))
                {
                    this.Messages.Add((string)form.GetType().GetField("msgbox_text", Members).GetValue(form));
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == this.Answer);
                    if (button != null) button.PerformClick(); else form.Close();
                }
            }
        }
    }
}
