using System;
using System.IO;
using System.Windows.Forms;
using Flame.Dlr;

namespace Flame.Controls
{
    /// <summary>
    /// A tab holding one notebook: a ScripterControl in its scrolling panel, and the file it was
    /// opened from or saved to.
    /// </summary>
    public class ScripterLoaderControl : TabPage
    {
        public event EventHandler<TextInputWithInfo.TextInputPropertyChangedEventArgs> TextInputPropertyChanged;

        public ScripterControl ScripterControl { get; private set; }

        /// <summary>
        /// Null until the notebook is opened from or saved to a file.
        /// </summary>
        public string DocPath { get; private set; }

        public ScripterLoaderControl(TextInputCreator textInputCreator, string defaultLanguage)
        {
            Text = "new";
            ScripterControl = new ScripterControl(textInputCreator, defaultLanguage);
            ScripterControl.TextInputPropertyChanged += (s, e) =>
            {
                if (TextInputPropertyChanged != null)
                    TextInputPropertyChanged(this, e);
            };
            Controls.Add(ScripterControl.VerticalPanelScroll);
        }

        public bool HasStateChanged
        {
            get { return ScripterControl.HasStateChanged; }
        }

        public void LoadFile(string path)
        {
            ScripterControl.Cells = CellManager.FromText(File.ReadAllLines(path));
            // A shown tab has already had its Load, which runs the auto-start cells, so they run here.
            if (ScripterControl.Created)
            {
                ScripterControl.CompileAutoStartCells();
                ScripterControl.RefreshChilds();
            }
            ScripterControl.SaveState();
            setPath(path);
        }

        private void setPath(string path)
        {
            DocPath = path;
            Text = Path.GetFileName(path);
        }

        /// <summary>
        /// Saves to DocPath, or asks for a file when there is none; false when the user cancels.
        /// </summary>
        public bool Save()
        {
            if (DocPath == null)
                return SaveAs();
            Save(DocPath);
            return true;
        }

        public void Save(string path)
        {
            File.WriteAllText(path, CellManager.ToText(ScripterControl.Cells));
            ScripterControl.SaveState();
            setPath(path);
        }

        public bool SaveAs()
        {
            var dialog = new SaveFileDialog();
            dialog.FileName = DocPath;
            if (dialog.ShowDialog() != DialogResult.OK)
                return false;
            Save(dialog.FileName);
            return true;
        }

        /// <summary>
        /// True when the tab may close: nothing changed, or the user saved or chose not to.
        /// </summary>
        public bool AskForClose()
        {
            if (!HasStateChanged)
                return true;
            switch (MessageBox.Show("Save the changes to " + Text + "?", "Flame", MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes:
                    return Save();
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }
    }
}
