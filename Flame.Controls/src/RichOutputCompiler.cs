using System;
using System.Drawing;
using System.Windows.Forms;
using Flame.Dlr;

namespace Flame.Controls
{
    /// <summary>
    /// The height a cell's output needs for the result it shows.
    /// </summary>
    public class TextCompilerResult
    {
        public int Height { get; set; }
    }

    /// <summary>
    /// A cell's output: shows a result through ControlConverter, each of its rows left to right and
    /// the rows one under another.
    /// </summary>
    public class RichOutputCompiler : IOutput
    {
        private Panel _panel = new Panel();

        public int ContentHeight { get; private set; }

        public void SetParent(Panel panel)
        {
            _panel.Dock = DockStyle.Fill;
            panel.Controls.Add(_panel);
        }

        public TextCompilerResult Set(Result compilerResult)
        {
            Clear();
            int y = 0;
            foreach (var row in ControlConverter.GetControl(compilerResult.Data))
            {
                int x = 0, height = 0;
                foreach (Control control in row)
                {
                    control.Location = new Point(x, y);
                    _panel.Controls.Add(control);
                    x += control.Width + 2;
                    height = Math.Max(height, control.Height);
                }
                y += height;
            }
            ContentHeight = y;
            return new TextCompilerResult { Height = y };
        }

        public void Clear()
        {
            _panel.Controls.Clear();
            ContentHeight = 0;
        }
    }
}
