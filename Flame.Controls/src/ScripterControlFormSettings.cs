using System;
using Flame.Dlr;

namespace Flame.Controls
{
    /// <summary>
    /// What every tab is made with: the editor type (an ATextInput with a constructor taking the
    /// Manager), the engines, and the name of the language of a new cell.
    /// </summary>
    public class ScripterControlFormSettings
    {
        public Type TextinputResolverType { get; set; }
        public ManagerSettings ManagerSettings { get; set; }
        public string DefaultLanguage { get; set; }
    }

    /// <summary>
    /// What GUI plug-ins get: the main window, its tabs and the settings they are made with.
    /// </summary>
    public class ScripterControlFormInfo
    {
        public ScripterControlForm ScripterControlForm { get; private set; }
        public ScripterTabbedControl ScripterTabbedControl { get { return ScripterControlForm.ScripterTabbedControl; } }
        public ScripterControlFormSettings Settings { get; private set; }

        public ScripterControlFormInfo(ScripterControlForm form, ScripterControlFormSettings settings)
        {
            ScripterControlForm = form;
            Settings = settings;
        }
    }
}
