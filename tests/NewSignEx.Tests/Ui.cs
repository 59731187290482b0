/*
 * Hosts WinForms code on an STA thread of its own. A 100 ms WinForms timer ticks inside whatever
 * message loop is running, modal dialogs included, and each tick answers the visible forms. A test
 * registers an answer by form type name through On before the click that opens the window, and
 * each answer is used once. An exception from the body is carried back and rethrown on the calling
 * thread. A two-minute join limit turns a window left open into a TimeoutException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace NewSignEx.Tests
{
    /// <summary>
    /// Runs a window test on a thread of its own and answers the modal windows it opens: a
    /// message box is closed and its text kept; another window gets the answer set for its type.
    /// </summary>
    class Ui
    {
        public List<string> lstMessages = new List<string>();
        private Dictionary<string, Action<Form>> dicAnswers = new Dictionary<string, Action<Form>>();

        public static void Run(Action<Ui> aBody)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                Ui ui = new Ui();
                // The timer is created on the window thread, so its ticks come through that
                // thread's loops. That includes the loops modal dialogs run while the body is
                // blocked.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => ui.Answer();
                timer.Start();
                try
                {
                    aBody(ui);
                }
                catch (Exception e)
                {
                    error = e;
                }
                timer.Stop();
            });
            // WinForms windows and drag-and-drop data need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, a thread stuck after the timeout can't keep the test process
            // alive.
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(120000))
                throw new TimeoutException("A window was left unanswered.");
            if (error != null)
                throw new Exception(error.Message, error);
        }

        public void On(string aForm, Action<Form> aAnswer)
        {
            dicAnswers[aForm] = aAnswer;
        }

        private void Answer()
        {
            // The list is copied first because closing a form changes OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToList())
            {
                string sName = f.GetType().Name;
                Action<Form> answer;
                // Message boxes show up as a form with this type name, whose text sits in the
                // private field msgbox_text.
                if (sName == "MessageBoxForm")
                {
                    lstMessages.Add(Get<string>(f, "msgbox_text"));
                    f.Close();
                }
                else if (dicAnswers.TryGetValue(sName, out answer))
                {
                    // The answer is removed before it runs, so a later tick can't answer the same
                    // window twice.
                    dicAnswers.Remove(sName);
                    // BeginInvoke runs the answer after the tick has returned, on the form's own
                    // loop. Clicking OK there can then close the dialog normally.
                    f.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            answer(f);
                        }
                        catch (Exception e)
                        {
                            // A failing answer is kept as a message and the form is closed, so the
                            // modal loop ends and the test can fail on lstMessages instead of
                            // hanging.
                            lstMessages.Add(e.ToString());
                            f.Close();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// A private field of a window: its controls, as the designer named them.
        /// </summary>
        public static T Get<T>(object aObject, string aField)
        {
            // GetField returns null for an unknown name, and the call then fails with
            // NullReferenceException.
            return (T)aObject.GetType().GetField(aField, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(aObject);
        }
    }
}
