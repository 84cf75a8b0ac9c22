/*
 * Contract for content that reports its height and attaches to a parent panel.
 */
using System.Windows.Forms;

namespace Flame.Dlr
{
    public interface IContainer
    {
        int ContentHeight { get; }
        void SetParent(Panel panel);
    }
}
