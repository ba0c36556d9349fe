using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Synobex.Tests
{
    /// <summary>
    /// Answers the modal windows a feature opens: a WinForms timer, ticking inside the modal loop,
    /// clicks the button with the given text on every open form whose text or label matches.
    /// </summary>
    public sealed class ModalAnswer : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly List<Tuple<string, string, Func<Form, bool>>> answers = new List<Tuple<string, string, Func<Form, bool>>>();
        public readonly List<string> Seen = new List<string>();

        /// <summary>
        /// Clicks the button once the form holding the text is up and, when given, ready says so.
        /// </summary>
        public ModalAnswer Answer(string textPart, string button, Func<Form, bool> ready = null)
        {
            answers.Add(Tuple.Create(textPart, button, ready));
            return this;
        }

        /// <summary>
        /// True when no busy box is showing, i.e. the form's own downloads are over.
        /// </summary>
        public static bool NotBusy(Form form)
        {
            foreach (Form open in EnumerateForms())
                if (open is Synobex.PELNELIO.frmBusy && open.Visible)
                    return false;
            return true;
        }

        public ModalAnswer()
        {
            timer.Interval = 100;
            timer.Tick += delegate { Tick(); };
            timer.Start();
        }

        private bool pending;

        private void Tick()
        {
            if (pending)
                return;
            foreach (Form form in new List<Form>(EnumerateForms()))
            {
                if (!form.Visible || !form.Modal)
                    continue;
                // Mono's message box draws its text itself and keeps it in msgbox_text.
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string text = form.Text + " " + (message != null ? message.GetValue(form) : "") + AllText(form);
                foreach (Tuple<string, string, Func<Form, bool>> answer in answers)
                {
                    Button button;
                    if (text.Contains(answer.Item1) && (button = FindButton(form, answer.Item2)) != null
                        && (answer.Item3 == null || answer.Item3(form)))
                    {
                        // Mono does not tick a timer again while its Tick runs, so the click is
                        // posted: a dialog it opens is then answered too.
                        Seen.Add(text);
                        pending = true;
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            pending = false;
                            button.PerformClick();
                        });
                        return;
                    }
                }
            }
        }

        private static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        private static string AllText(Control control)
        {
            string text = "";
            foreach (Control child in control.Controls)
                text += " " + child.Text + AllText(child);
            return text;
        }

        private static Button FindButton(Control control, string text)
        {
            foreach (Control child in control.Controls)
            {
                Button button = child as Button;
                if (button != null && button.Text.Replace("&", "") == text)
                    return button;
                Button inner = FindButton(child, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
