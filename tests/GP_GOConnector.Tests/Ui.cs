using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GP_GOConnector.Tests
{
    /// <summary>Drives the screens as a user would: shown on a form, through their own handlers.</summary>
    public static class Ui
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Shows the control on a form, which raises its Load event.</summary>
        public static T Show<T>(T control) where T : Control
        {
            Form host = new Form { Width = 900, Height = 600 };
            host.Controls.Add(control);
            host.Show();
            Application.DoEvents();
            return control;
        }

        /// <summary>A designer field or other private field of the screen.</summary>
        public static T Get<T>(object screen, string field)
        {
            return (T)screen.GetType().GetField(field, Members).GetValue(screen);
        }

        /// <summary>Runs an event handler of the screen, as the control it is wired to would.</summary>
        public static void Raise(object screen, string handler, object sender = null, EventArgs args = null)
        {
            MethodInfo method = screen.GetType().GetMethod(handler, Members);
            object[] arguments = method.GetParameters().Length == 0 ? new object[0] : new object[] { sender ?? screen, args };
            try
            {
                method.Invoke(screen, arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>Ticks or unticks an item of a checked list and raises its SelectedIndexChanged.</summary>
        public static void Tick(CheckedListBox list, string text, bool check)
        {
            int index = Items(list).IndexOf(text);
            Assert(index >= 0, "no item " + text + " in " + string.Join(", ", Items(list)));
            list.SetItemChecked(index, check);
            list.SelectedIndex = -1;
            list.SelectedIndex = index;
        }

        public static List<string> Items(ListBox list)
        {
            return list.Items.Cast<object>().Select(o => o.ToString()).ToList();
        }

        public static List<string> Checked(CheckedListBox list)
        {
            return list.CheckedItems.Cast<object>().Select(o => o.ToString()).ToList();
        }

        /// <summary>
        /// Runs the action while answering each modal window it opens, in turn, with the given
        /// results (OK after they run out); returns what each window said.
        /// </summary>
        public static List<string> Answering(Action action, params DialogResult[] answers)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    seen.Add(TextOf(form));
                    form.DialogResult = seen.Count <= answers.Length ? answers[seen.Count - 1] : DialogResult.OK;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>The caption and text of a window: a message box's message, else its labels and tree nodes.</summary>
        public static string TextOf(Form form)
        {
            List<string> texts = new List<string> { form.Text };
            FieldInfo message = form.GetType().GetField("msgbox_text", Members);
            if (message != null)
            {
                texts.Add((string)message.GetValue(form));
            }
            Collect(form, texts);
            return string.Join(" | ", texts);
        }

        private static void Collect(Control parent, List<string> texts)
        {
            foreach (Control control in parent.Controls)
            {
                TreeView tree = control as TreeView;
                if (tree != null)
                {
                    texts.AddRange(tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
                else if (control is Label)
                {
                    texts.Add(control.Text);
                }
                Collect(control, texts);
            }
        }

        public static Form OpenForm(Func<Form, bool> match)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(match);
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
