using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Synobex.Tests
{
    /// <summary>
    /// Answers the modal windows a job opens: a WinForms timer, ticking inside the modal loop,
    /// clicks the button with the given text on every open form whose text or label matches.
    /// </summary>
    public sealed class ModalAnswer : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly Dictionary<string, string> answers = new Dictionary<string, string>();
        public readonly List<string> Seen = new List<string>();

        public ModalAnswer Answer(string textPart, string button)
        {
            answers[textPart] = button;
            return this;
        }

        public ModalAnswer()
        {
            timer.Interval = 100;
            timer.Tick += delegate { Tick(); };
            timer.Start();
        }

        private void Tick()
        {
            foreach (Form form in new List<Form>(EnumerateForms()))
            {
                if (!form.Visible || !form.Modal)
                    continue;
                // Mono's message box draws its text itself and keeps it in msgbox_text.
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                string text = form.Text + " " + (message != null ? message.GetValue(form) : "") + AllText(form);
                foreach (KeyValuePair<string, string> answer in answers)
                {
                    Button button;
                    if (text.Contains(answer.Key) && (button = FindButton(form, answer.Value)) != null)
                    {
                        Seen.Add(text);
                        button.PerformClick();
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
