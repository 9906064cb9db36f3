namespace DaldaRa
{
	partial class Meter
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrUIUpdate = new System.Windows.Forms.Timer(this.components);
			this.tmrDestinationUpdate = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// tmrUIUpdate
			// 
			this.tmrUIUpdate.Interval = 1;
			this.tmrUIUpdate.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// tmrDestinationUpdate
			// 
			this.tmrDestinationUpdate.Interval = 20;
			this.tmrDestinationUpdate.Tick += new System.EventHandler(this.tmrDistanceUpdate_Tick);
			// 
			// Meter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "Meter";
			this.Size = new System.Drawing.Size(71, 236);
			this.Load += new System.EventHandler(this.Meter_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Timer tmrUIUpdate;
		private System.Windows.Forms.Timer tmrDestinationUpdate;
	}
}
