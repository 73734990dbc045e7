using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: runs their own handlers, waits with the message
    /// loop running, and answers the dialogs that open meanwhile.
    /// </summary>
    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Runs a handler of the form, e.g. Call(window, "bt_ScanOnce_Click").</summary>
        public static void Call(object form, string handler, EventArgs e = null)
        {
            MethodInfo method = form.GetType().GetMethod(handler, Any);
            try
            {
                method.Invoke(form, new object[] { form, e ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>A control or field of the form, by name.</summary>
        public static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        /// <summary>Runs the message loop until the condition holds; false after the time-out.</summary>
        public static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// While it lives, each message box that opens is closed and its text kept, and each time
        /// a form of type T is shown (also as a modal dialog) the action runs on it.
        /// </summary>
        public class Answering<T> : IDisposable where T : Form
        {
            public readonly List<string> Messages = new List<string>();
            private readonly Timer _timer = new Timer();
            private readonly List<Form> _seen = new List<Form>();

            public Answering(Action<T> action = null)
            {
                _timer.Interval = 50;
                _timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            Messages.Add(Get<string>(form, "msgbox_text"));
                            form.Close();
                        }
                        else if (form is T && form.Visible && !_seen.Contains(form) && action != null)
                        {
                            _seen.Add(form);
                            action((T)form);
                        }
                    }
                };
                _timer.Start();
            }

            public void Dispose()
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }
    }
}
