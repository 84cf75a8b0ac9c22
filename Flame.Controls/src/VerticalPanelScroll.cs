/*
 * Wraps a taller child control in a panel with a right-docked vertical scroll bar, and scrolls by
 * moving the child's Y location. MakeScrollable wires the child's events: wheel input shifts the
 * child by the wheel delta, while refreshes and caret moves run CaretPosHasChanged to keep the
 * caret in the panel's middle band. SetScroll clamps each move, and refreshScrollValue then syncs
 * the bar to the child's offset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Flame.Controls
{
    public class VerticalPanelScroll : UserControl
	{
		private ScrollBar _scrollBar1;
		
		private IScrollable _scripterControlChild;
		
		public static VerticalPanelScroll MakeScrollable(IScrollable scrollable)
		{
			scrollable.Control.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			scrollable.Control.Location = new Point(0, 0);
			
			var _panelVerticalPanelScroll = new VerticalPanelScroll(scrollable);
			
			scrollable.OnRefreshed += (s, _e) =>
			{
				_panelVerticalPanelScroll.CaretPosHasChanged();
			};
			
			scrollable.MouseWheelFromChilds += (s, _e) =>
			{
				_panelVerticalPanelScroll.MoveScroll(_e.Delta);
			};
			
			scrollable.OnMoveCaretOnScreen += (s, _e) =>
			{
				_panelVerticalPanelScroll.CaretPosHasChanged();
			};
		    
		    return _panelVerticalPanelScroll;
		}
		
		public VerticalPanelScroll(IScrollable child)
		{
			this._scrollBar1 = new VScrollBar();
			this._scrollBar1.Dock = DockStyle.Right;
			this.Controls.Add(this._scrollBar1);
			
			this._scripterControlChild = child;
			this.Controls.Add(this._scripterControlChild.Control);
			
			this.Load += (_s, _e) =>
			{
				this._scrollBar1.Visible = true;

				// The bar's value is a pixel offset, so value N puts the child at Y = -N.
				this._scrollBar1.Scroll += (object sender, ScrollEventArgs e) =>
				{
					this.SetScroll(-e.NewValue);
					
					this._scrollBar1.Value = e.NewValue;
				};

				this._scripterControlChild.Control.Location = new Point(this._scripterControlChild.Control.Location.X, 0);

				// Resize handling is attached only after Load, and the bar's Maximum equals the
				// child's overflow height.
				this.Resize += (sender, e) =>
				{
					_scripterControlChild.Control.Width = this.Width;
					
					int newHeight = _scripterControlChild.Control.Height - this.Height;
					this._scrollBar1.Visible = newHeight > 0;
					if (this._scrollBar1.Visible) 
						this._scrollBar1.Maximum = _scripterControlChild.Control.Height - this.Height;

					refreshScrollValue();
				};
			};
		}
		
		private void refreshScrollValue() {
			this._scrollBar1.Visible = this._scripterControlChild.Control.Height > this.Height;
			if (this._scrollBar1.Visible)
				this._scrollBar1.Maximum = this._scripterControlChild.Control.Height - this.Height;
			var _offsetY = -this._scripterControlChild.Control.Location.Y;
			// ScrollBar.Value throws outside Minimum..Maximum, so an out-of-range offset leaves
			// the bar unchanged.
			if (this._scrollBar1.Minimum <= _offsetY && _offsetY <= this._scrollBar1.Maximum)
				this._scrollBar1.Value = _offsetY;
		}
		
		private Boolean niceValue(int dy)
		{
			// True when the caret is in the middle band, e.g. 100 < dy < 400 for a 500-pixel-high
			// panel.
			return	dy > Height * .2f && dy < Height * .8f;
		}
		
		private int getdy()
		{
			return _scripterControlChild.CaretOnScreenPosY - this.PointToScreen(new Point(0, 0)).Y;
		}
		
		/// <summary>
		/// -1 means no in-band caret offset has been recorded yet.
		/// </summary>
		private int _dy_saved = -1;
		
		public void CaretPosHasChanged()
		{
			var dy = getdy();
				
			if (niceValue(dy))
			{
				this._dy_saved = dy;
			}
			else if (_dy_saved != -1)
			{
				// Returns the caret to its last in-band offset: with saved 200 and the caret now
				// at 450, this scrolls by -250.
				this.MoveScroll(_dy_saved - dy);
			}
		}

		public void SetScroll(int y)
		{
			// Sets y to 0 when it is positive or the child fits; otherwise it stops the child's
			// bottom at the panel's bottom, e.g. child 1000, panel 400, y -700 becomes -600.
			if (y > 0)
				y = 0;
			else if (_scripterControlChild.Control.Height < this.Height)
				y = 0;
			else if (_scripterControlChild.Control.Height + y < this.Height)
				y = this.Height - _scripterControlChild.Control.Height;
			
			_scripterControlChild.Control.Location = new Point(_scripterControlChild.Control.Location.X, y);
		}
		
		public void MoveScroll(int dy) {
			this.SetScroll(_scripterControlChild.Control.Location.Y + dy);
			this.refreshScrollValue();
		}
	}
}
