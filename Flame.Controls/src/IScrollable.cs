/*
 * Exposes a control, its caret's screen Y, and the events VerticalPanelScroll listens to for
 * scrolling it.
 */
using System;
using System.Windows.Forms;

namespace Flame.Controls
{
	public interface IScrollable
	{
		int CaretOnScreenPosY 		{ get; }
		Control Control				{ get; }
		event EventHandler OnRefreshed; 
		
		event EventHandler<MouseEventArgs> MouseWheelFromChilds;
		
		event EventHandler OnMoveCaretOnScreen;
	}
}
