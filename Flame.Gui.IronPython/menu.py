# The main window's menu, run by the GUI plug-in with `flame` bound to the ScripterControlFormInfo.
import clr
clr.AddReference("System.Windows.Forms")
from System.Windows.Forms import MenuStrip, ToolStripMenuItem, Keys, Label, DockStyle
from System.Drawing import Font
clr.AddReference("Flame.Dlr")
from Flame.Dlr import NoneExec

form = flame.ScripterControlForm
tabs = flame.ScripterTabbedControl

def scripter():
    return tabs.ScripterLoaderControl.ScripterControl

def add(menu, text, action, keys=None):
    item = ToolStripMenuItem(text)
    if keys is not None:
        item.ShortcutKeys = keys
    item.Click += lambda sender, e: action()
    menu.DropDownItems.Add(item)
    return item

def close_tab():
    if tabs.ScripterLoaderControl.AskForClose():
        tabs.CloseTab()

def toggle_auto_start():
    cell = scripter().CurrentCell
    if cell is not None:
        cell.InputAutoStart = not cell.InputAutoStart

def set_language(language):
    cell = scripter().CurrentCell
    if cell is not None:
        cell.InputLanguage = language

menu = MenuStrip()
file_menu = ToolStripMenuItem("File")
add(file_menu, "New tab", lambda: tabs.NewTab(), Keys.Control | Keys.T)
add(file_menu, "Open...", lambda: tabs.LoadTab(), Keys.Control | Keys.O)
add(file_menu, "Save", lambda: tabs.ScripterLoaderControl.Save(), Keys.Control | Keys.S)
add(file_menu, "Save as...", lambda: tabs.ScripterLoaderControl.SaveAs())
add(file_menu, "Close tab", close_tab, Keys.Control | Keys.W)
add(file_menu, "Output window", lambda: scripter().OutputStreamWindow.Show())

cell_menu = ToolStripMenuItem("Cell")
add(cell_menu, "Run", lambda: scripter().ExecCell())
add(cell_menu, "New cell after", lambda: scripter().NewCell(), Keys.Control | Keys.Enter)
add(cell_menu, "Copy from previous", lambda: scripter().CopyCellFromPrevious())
add(cell_menu, "Copy to next", lambda: scripter().CopyCellToNext())
add(cell_menu, "Move up", lambda: scripter().MoveUpCell(), Keys.Control | Keys.Up)
add(cell_menu, "Move down", lambda: scripter().MoveDownCell(), Keys.Control | Keys.Down)
add(cell_menu, "Remove output", lambda: scripter().RemoveOutputCell())
add(cell_menu, "Remove", lambda: scripter().RemoveCell(), Keys.Control | Keys.Delete)
add(cell_menu, "Auto-start", toggle_auto_start)

language_menu = ToolStripMenuItem("Language")
# NoneExec (a plain text cell) first: ManagerHelper leaves it out of the settings' engines.
for language in [clr.GetClrType(NoneExec)] + list(flame.Settings.ManagerSettings.ExecsType) + list(flame.Settings.ManagerSettings.CompilersType):
    add(language_menu, language.Name, lambda language=language: set_language(language))

menu.Items.Add(file_menu)
menu.Items.Add(cell_menu)
menu.Items.Add(language_menu)
menu.Dock = DockStyle.Top
form.MainMenuStrip = menu
form.Controls.Add(menu)

# Each cell's info panel names its language, and "auto" when it runs at load.
def show_info(sender, e):
    e.InfoPanel.Controls.Clear()
    info = Label()
    info.Text = e.TextInput.Language.Name.replace("Exec", "").replace("Compiler", "") + ("\nauto" if e.TextInput.AutoStart else "")
    info.Font = Font(info.Font.FontFamily, 6.5)
    info.Dock = DockStyle.Fill
    e.InfoPanel.Controls.Add(info)
tabs.TextInputPropertyChanged += show_info
