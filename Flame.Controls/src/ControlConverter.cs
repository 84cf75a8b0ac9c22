/*
 * Turns an arbitrary dynamic value into rows of WinForms controls for display. GetControl first
 * shows strings and PSObject values whole, returns no rows for null, and otherwise looks for
 * IEnumerable<T> interfaces on the runtime type. A value with none becomes one row with one
 * control. On the top-level pass, each element of an enumerable is converted recursively and
 * contributes its first row, while elements on the nested pass become one flat row. Most single
 * values become read-only RichTextBoxes sized by GDI+ text measurement; exceptions become a red
 * flat button that shows details when clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Flame.Dlr.CodeDomCompiler;
using TextBox = System.Windows.Forms.TextBox;

namespace Flame.Controls
{
	class ControlConverter
	{
        /// <summary>
        /// Extra pixels added to both the width and height of every measured line.
        /// </summary>
        private const int IntraLineDistance = 1;

        private static System.Drawing.Size measureDisplayLine(System.Drawing.Graphics graphics, string text, System.Drawing.Font font)
        {
            // Measuring the text twice over and subtracting one copy cancels the padding
            // MeasureString adds once per call. If the doubled string measures 110 and the single
            // one 60, the line width is 50. That width is floored and given IntraLineDistance plus
            // 2 pixels of margin.
            SizeF doubledSize = graphics.MeasureString(text + text, font);
            float singleWidth = graphics.MeasureString(text, font).Width;
            float width = doubledSize.Width - singleWidth;
            return new System.Drawing.Size((int)Math.Floor(width) + IntraLineDistance + 2, (int)Math.Floor(doubledSize.Height) + IntraLineDistance + 2);
        }

        private static System.Drawing.Size measureDisplayString(System.Drawing.Graphics graphics, string text, System.Drawing.Font font)
        {
            int maxWidth = 0;
            int totalHeight = 0;

            // Splitting on '\n' and '\r' separately gives an empty entry between the two
            // characters of a "\r\n" break, and that entry's height is added as well. Two
            // CRLF-separated lines therefore sum three line heights.
            string[] lines = text.Split(new char[] { '\n', '\r' });
            System.Drawing.Size textSize;
            foreach (string line in lines)
            {
                textSize = measureDisplayLine(graphics, line, font);

                if (maxWidth < textSize.Width)
                    maxWidth = textSize.Width;

                totalHeight += textSize.Height;
            }

            return new System.Drawing.Size(maxWidth, totalHeight);
        }

        private static System.Drawing.Size MeasureDisplayString(Control control, string text, Font font)
        {
            return measureDisplayString(control.CreateGraphics(), text, font);
        }

        private static System.Drawing.Size measureDisplayStringByRanges(Graphics graphics, String text, Font font)
        {
            StringFormat format = new StringFormat();
            // The text region is measured inside a fixed 1000 by 1000 layout box.
            RectangleF rect = new RectangleF(0, 0, 1000, 1000);

            CharacterRange[] ranges = {new CharacterRange(0, text.Length)};
            
            format.SetMeasurableCharacterRanges(ranges);

            Region[] regions = graphics.MeasureCharacterRanges(text, font, rect, format);
            rect = regions[0].GetBounds(graphics);

            // Adding 1 before truncating rounds fractional bounds up, so a width of 49.3 becomes
            // 50.
            return new System.Drawing.Size((int)(rect.Width + 1.0f), (int)(rect.Height + 1.0f));
        }

        private static RichTextBox getRichTextBox(string text, Color color)
        {
            var rtb = new RichTextBox();
            rtb.ScrollBars = RichTextBoxScrollBars.None;
            rtb.ForeColor = color;
            rtb.BorderStyle = BorderStyle.None;
            rtb.WordWrap = false;
            rtb.ReadOnly = true;
            rtb.Text = text;
            using (Graphics graphics = rtb.CreateGraphics())
                rtb.Size = measureDisplayString(graphics, rtb.Text, rtb.Font);
            // Replaces the measured height with one based on line count: per line the font height
            // plus one, plus 12 pixels. A font height of 13 with 2 lines gives 14*2+12 = 40. The
            // measured width is kept.
            rtb.Height = (rtb.Font.Height + 1)*rtb.Lines.Length + 2 + 5 + 5;
            rtb.Location = new System.Drawing.Point(1, 1);
            return rtb;
        }

        private static string GetExceptionDetails(Exception exception)
        {
            return "Exception: " + exception.GetType() + "\r\n" +
                   "InnerException: " + exception.InnerException + "\r\n" +
                   "Message: " + exception.Message + "\r\n" +
                   "StackTrace: " + exception.StackTrace;
        }

        private static Control get(string s)
        {
            return getRichTextBox(s, Color.Black);
        }

        private static Control get(string s, Color color)
        {
            return getRichTextBox(s, color);
        }

        public static Control Get(Exception e)
        {
            var button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.Text = e.Message;
            button.ForeColor = Color.Red;
            button.AutoSize = true;
            // The handler captures the exception, so clicking shows its type, inner exception,
            // message and stack trace.
            button.Click += (s, _e) =>
            {
                MessageBox.Show(GetExceptionDetails(e));
            };
            return button;
        }

        /// <summary>
        /// Shows the exception stored on the compilation's result assembly, using the same button
        /// as any other exception.
        /// </summary>
        private static Control get(CompilationResult e)
        {
            return Get(e.ResultAssembly.Exception);
        }

        private static Control getControlSingle(dynamic d)
        {
            // IronRuby builtin values are tested before the other type checks and are displayed
            // through ToString.
            if (d.GetType().Namespace != null && d.GetType().Namespace.Contains("IronRuby.Builtins"))
                return get(d.ToString());
            if (d is Exception)
                return Get(d as Exception);
            if (d is Control)
                return d as Control;
            if (d is CompilationResult)
                return get(d as CompilationResult);

            Control c;

            try
            {
                c = get(d.ToString());
            }
            catch
            {
                c = get(d.ToString());
            }
            return c;
        }

        private static void fromOneControl(List<List<Control>> controls, Control c)
        {
            controls.Add(new List<Control> { c });
        }

        /// <summary>
        /// Collects the element types of every IEnumerable&lt;T&gt; the type implements. Types that
        /// only implement the non-generic IEnumerable yield an empty array and are treated as
        /// single values.
        /// </summary>
        private static Type[] checkIfEnumerable(Type type)
        {
            var ret = new List<Type>();
            foreach (var i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    ret.AddRange(i.GetGenericArguments());
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// The comparison runs inside a try; if it throws, the value counts as not null.
        /// </summary>
        private static bool checkIfNull(dynamic d)
        {
            try
            {
                if (d == null)
                    return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Strings implement IEnumerable&lt;char&gt;, so without this check they would be split
        /// into one control per character. A match adds a one-control row and returns true.
        /// </summary>
        private static bool checkForFalseEnumerableType(dynamic d, List<List<Control>> controls)
        {
            try
            {
                if (d.GetType().FullName=="System.Management.Automation.PSObject")
                {
                    fromOneControl(controls, getControlSingle(d));
                    return true;
                }
            }
            catch
            {
            }
            try
            {
                if (d is String)
                {
                    fromOneControl(controls, getControlSingle(d));
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public static List<List<Control>> GetControl(dynamic d, bool firstpass = true)
        {
            var controls = new List<List<Control>>();

            // This check must come before the enumerable test so that strings stay whole. For null
            // it finds no match, because the GetType call inside the try throws, and the null
            // check below then returns the empty list.
            if (checkForFalseEnumerableType(d, controls))
                return controls;

            if (checkIfNull(d))
                return controls;

            Type[] enumerables = checkIfEnumerable(d.GetType());

            //handle trivial case
            if (enumerables.Length == 0)
            {
                fromOneControl(controls, getControlSingle(d));

            } //handle if it is an iterable
            
            else
            {

                //for each iterable in this enumerable object

                if (firstpass)
                {
                    // Each element is converted with firstpass false, and only its first row is
                    // kept. Null elements yield no rows and are skipped. For [[1,2],3] the rows
                    // are [1,2] and [3].
                    foreach (dynamic i in d)
                    {
                        //get a control and add it to the main control group
                        List<List<Control>> temp = GetControl(i, false);
                        if (temp.Count>0)
                            controls.Add(temp[0]);
                    }
                }
                else
                {
                    // On the nested pass, elements go straight to getControlSingle. A deeper
                    // collection is shown by its ToString text rather than expanded.
                    var temp = new List<Control>();
                    foreach (dynamic i in d)
                    {
                        temp.Add(getControlSingle(i));
                    }
                    controls.Add(temp);
                }
            }
            return controls;
        }
	}
}
