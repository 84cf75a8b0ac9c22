/*
 * Passes a menu script straight to the manager's Execute method, adding nothing.
 */
using System.Windows.Forms;
using Flame.Dlr;

namespace Flame.Controls
{
    class MenuScript
    {
        public static void AddMenu(Manager manager, Script menuscript)
        {
            manager.Execute(menuscript);
        }
    }
}
