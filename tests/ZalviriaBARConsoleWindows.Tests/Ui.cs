using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalviriaBARConsoleWindows.Tests
{
    /// <summary>
    /// Drives the console's windows as a user would, under Xvfb: a WinForms timer answers every
    /// message box with Answer (keeping its text), and hands other modal windows to Dialog.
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

        public Action<Form> Dialog { get; set; }

        /// <summary>
        /// Shows the form and lets its Load and Shown handlers run.
        /// </summary>
        public T Open<T>(T form) where T : Form
        {
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// A new window of the console (the windows are internal to it).
        /// </summary>
        public static Form New(string name, params object[] args)
        {
            return (Form)Activator.CreateInstance(Console.GetType("Zalviria.BAR.Console.APP.Forms." + name, true), args);
        }

        private static Assembly Console
        {
            get { return typeof(Zalviria.BAR.Console.APP.Forms.BackupSet).Assembly; }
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
        /// Runs the named event handler of the form, as the control wired to it does.
        /// </summary>
        public static void Click(object target, string handler)
        {
            MethodInfo method = target.GetType().GetMethod(handler, Members);
            object args = method.GetParameters()[1].ParameterType == typeof(LinkLabelLinkClickedEventArgs)
                ? new LinkLabelLinkClickedEventArgs(null)
                : EventArgs.Empty;
            try
            {
                method.Invoke(target, new object[] { null, args });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// A string of the console's own resources.
        /// </summary>
        public static string Resource(string name)
        {
            Type resources = Console.GetType("Zalviria.BAR.Console.APP.Properties.Resources");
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
                    if (!this.answered.Add(form)) continue;
                    this.Messages.Add((string)form.GetType().GetField("msgbox_text", Members).GetValue(form));
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == this.Answer);
                    if (button != null) button.PerformClick(); else form.Close();
                }
                else if (form.Modal && this.Dialog != null)
                {
                    this.Dialog(form);
                }
            }
        }
    }
}
