using System.Windows.Forms;
using Flame.Dlr;

namespace Flame.Controls
{
    /// <summary>
    /// The main window: the tabs of notebooks, starting with one new tab. Closing asks each tab to
    /// save its unsaved changes, and is cancelled when one refuses.
    /// </summary>
    public class ScripterControlForm : Form
    {
        public ScripterTabbedControl ScripterTabbedControl { get; private set; }

        public ScripterControlForm(ScopeParameters scopeParameters, ScripterControlFormSettings settings)
        {
            Text = "Flame";
            Size = new System.Drawing.Size(900, 650);
            ScripterTabbedControl = new ScripterTabbedControl(scopeParameters, settings);
            ScripterTabbedControl.Dock = DockStyle.Fill;
            Controls.Add(ScripterTabbedControl);
            ScripterTabbedControl.NewTab();
            FormClosing += (s, e) => ScripterTabbedControl.AskForClose(e);
        }
    }
}
