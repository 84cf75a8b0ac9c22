namespace Flame.Controls
{
	partial class ScripterControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}
		private void InitializeComponent ()
		{
			this.SuspendLayout ();	
			// 
			// ListOfVerticalControls
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ListOfVerticalControls";
			this.Load += new System.EventHandler (this.ScripterControl_Load);
			this.ResumeLayout (false);
			
		}
		
	}
}
