/*
 * Hosts a tab control whose pages are ScripterLoaderControl instances, each built with its own
 * Manager from the shared scope parameters and form settings. Every new page goes through one
 * helper that raises NewScripterControl, forwards the page's TextInputPropertyChanged event tagged
 * with that page, and then adds and selects it. The ScripterLoaderControl property exposes the
 * selected page, which closing, loading and AskForClose act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Flame.Dlr;

namespace Flame.Controls
{
    public partial class ScripterTabbedControl : UserControl
    {
        TabControl _tabcontrol = new TabControl();
        ScripterControlFormSettings _settings;
        ScopeParameters _scopeParameters;
        public event EventHandler<TextInputPropertyChangedEventArgs> TextInputPropertyChanged;
        public event EventHandler<NewScripterControlEventArgs> NewScripterControl;
        public ScripterTabbedControl(ScopeParameters scopeParameters, ScripterControlFormSettings settings)
        {
            InitializeComponent();
            _settings = settings;
            _scopeParameters = scopeParameters;
            Controls.Add(_tabcontrol);
            _tabcontrol.Dock = System.Windows.Forms.DockStyle.Fill;

            this.Controls.Add(_tabcontrol);
        }

        /// <summary>
        /// NewScripterControl fires before the page joins the tab control, so its handlers see the
        /// page not yet added or selected.
        /// </summary>
        ScripterLoaderControl _newTab(ScripterLoaderControl tabpage)
        {
            if (NewScripterControl != null)
            {
                NewScripterControl(this, new NewScripterControlEventArgs { ScripterLoaderControl = tabpage });
            }
            // The event is re-raised from this control with the source page attached, so one
            // subscriber can handle every tab.
            tabpage.TextInputPropertyChanged += (s, e) =>
            {
                if(TextInputPropertyChanged != null)
                {
                    TextInputPropertyChanged(this, new TextInputPropertyChangedEventArgs
                        {
                            InfoPanel = e.InfoPanel,
                            TextInput = e.TextInput,
                            ScripterLoaderControl = tabpage
                        });
                }
            };
            _tabcontrol.Controls.Add(tabpage);
            _tabcontrol.SelectedTab = tabpage;
            return tabpage;
        }

        ScripterLoaderControl _newTab()
        {
            // Each tab gets a fresh Manager, so tabs share scope parameters and settings but not a
            // manager instance.
            return _newTab(new ScripterLoaderControl(new TextInputCreator(_settings.TextinputResolverType, 
                new Manager(_scopeParameters, _settings.ManagerSettings)), _settings.DefaultLanguage));
        }

        public ScripterLoaderControl NewTab()
        {
            return _newTab();
        }

        public void CloseTab()
        {
            // Under Mono, removing the last page while a control in it has focus moves focus to a
            // tab control that has no page yet still selects index 0, which throws; the tab
            // control takes focus first.
            _tabcontrol.Focus();
            _tabcontrol.TabPages.Remove(_tabcontrol.SelectedTab);
        }

        public ScripterLoaderControl LoadTab()
        {
            var ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.AddExtension = true;
            DialogResult result = ofd.ShowDialog();
            if(result == DialogResult.OK)
            {
                // A file already open in a tab is selected and returned instead of being opened
                // twice, and the match is by exact path string. Cancelling the dialog returns
                // null.
                foreach(ScripterLoaderControl tabpage in _tabcontrol.TabPages)
                {
                    if(tabpage.DocPath == ofd.FileName)
                    {
                        _tabcontrol.SelectedTab = tabpage;
                        return tabpage;
                    }
                }

                ScripterLoaderControl newtab = _newTab();
                newtab.LoadFile(ofd.FileName);
                return newtab;
            } 
            else
            {
                return null;
            }
        }

        public ScripterLoaderControl ScripterLoaderControl
        {
            get
            {
                // This is null when no tab is selected, for example after the last one is closed.
                return (ScripterLoaderControl)_tabcontrol.SelectedTab;
            }
        }

        public class NewScripterControlEventArgs : EventArgs
        {
            public ScripterLoaderControl ScripterLoaderControl { get; set; }
        }

        public class TextInputPropertyChangedEventArgs : EventArgs
        {
            public Panel InfoPanel { get; set; }
            public ATextInput TextInput { get; set; }
            public ScripterLoaderControl ScripterLoaderControl { get; set; }
        }

        /// <summary>
        /// Asks the selected tab to close and removes it if it agrees, then repeats on whichever
        /// tab is selected next, until one refuses or none remain. Example: with three tabs where
        /// the second one asked refuses, one tab is removed and e.Cancel becomes true. If all
        /// agree, all are removed and e.Cancel is false. With no tabs, e is left untouched.
        /// </summary>
        public void AskForClose(CancelEventArgs e)
        {
            var loader = ScripterLoaderControl;
            if (loader == null)
            {
                return;
            }
            bool res;
            do
            {
                res = loader.AskForClose();
                if (res)
                {
                    // As in CloseTab, the tab control takes focus before a page goes.
                    _tabcontrol.Focus();
                    _tabcontrol.Controls.Remove(loader);
                }
                loader = ScripterLoaderControl;
            } while (res && loader != null);
            e.Cancel = !res;

        }
    }
}
