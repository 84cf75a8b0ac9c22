/*
 * Shows a compiler manager's output, errors and results in a read-only rich text box, and lets the
 * user clear it or save it as plain text or RTF. The constructor subscribes to four events of the
 * given Manager. The input handler only records the language, while the output, error and result
 * handlers append text and then scroll to the end. Output may arrive off the UI thread, so its
 * handler marshals through the box. Closing only hides the form, so the subscriptions and the text
 * survive for the next show.
 */
using System.Windows.Forms;
using System;
using Flame.Dlr;
using System.Threading;

namespace Flame.Controls
{
    public partial class OutputStreamWindow : Form
    {
        private Type _lastLanguageInput = Languages.None;
        public OutputStreamWindow(Manager compilerManager)
        {
            InitializeComponent();
            // The box's handle is made now, as Invoke needs it, although the window may never be
            // shown.
            var handle = text.Handle;
            compilerManager.OnOutput += compilerManager_OnOutput;
            compilerManager.OnError += compilerManager_OnError;
            compilerManager.OnInput += compilerManager_OnInput;
            compilerManager.OnResult += compilerManager_OnResult;
        }

        private void compilerManager_OnResult(object sender, ResultEventArg e)
        {
            text.SelectionColor = System.Drawing.Color.Black;
            // Only the first line of a multi-line result is shown: "a\r\nb" splits into "a" and
            // "\nb", giving "-> a [..]". Split always yields at least one element, so one of the
            // two branches runs.
            string[] splitted = e.Result.Data.ToString().Split('\r');
            if (splitted.Length == 1)
            {
                text.AppendText("-> " + splitted[0]);
            }
            else if (splitted.Length > 1)
            {
                text.AppendText("-> " + splitted[0] + " [..]");
            }
            text.AppendText(Environment.NewLine);
            scrolltoend();
        }

        private void compilerManager_OnInput(object sender, InputEventArg e)
        {
            _lastLanguageInput = e.Language;
        }

        private void compilerManager_OnError(object sender, ErrorEventArg e)
        {
            text.SelectionColor = System.Drawing.Color.Red;
            text.AppendText(e.Error.Message);
            text.AppendText(Environment.NewLine);
            scrolltoend();
        }

        private void scrolltoend()
        {
            text.SelectionStart = text.Text.Length;
            text.ScrollToCaret();
        }

        private void add(string stext)
        {
            text.SelectionColor = _lastLanguageInput.Name == "IronPythonExec" ? System.Drawing.Color.DarkGreen : System.Drawing.Color.DarkRed;
            text.SelectionColor = System.Drawing.Color.Black;
            text.AppendText(stext);
            scrolltoend();
        }

        private void compilerManager_OnOutput(object sender, Flame.Dlr.StreamOutput.StreamOutputEventArg e)
        {
            // Invoke runs the lambda on the box's thread and returns that thread. If it differs
            // from the caller's, the append is queued with BeginInvoke so the caller is not held
            // up by it; otherwise it runs directly.
            if(text.Invoke(new Func<Thread>(() => Thread.CurrentThread)) != Thread.CurrentThread)
            {
                text.BeginInvoke(new Action(() => add(e.Output)));
            }
            else add(e.Output);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            text.Text = "";
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the form and its event subscriptions alive, so it can be
            // shown again with its text intact.
            Hide();
            e.Cancel = true;
        }
        private void saveToTxtToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sdialog = new System.Windows.Forms.SaveFileDialog();
            sdialog.Filter = "(*.txt)|*.txt";
            System.Windows.Forms.DialogResult result = sdialog.ShowDialog();
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                System.IO.File.WriteAllText(sdialog.FileName, this.text.Text);
            }
        }

        private void saveToRtfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sdialog = new System.Windows.Forms.SaveFileDialog();
            sdialog.Filter = "(*.rtf)|*.rtf";
            System.Windows.Forms.DialogResult result = sdialog.ShowDialog();
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                // The one-argument SaveFile writes rich text, so the colours are kept, unlike the
                // plain-text save.
                this.text.SaveFile(sdialog.FileName);
            }
        }
    }
}
