namespace CYOA
{
	partial class ProgressScreen
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbMessage = new System.Windows.Forms.TextBox();
			this.pBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// tbMessage
			// 
			this.tbMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tbMessage.Location = new System.Drawing.Point(0, 28);
			this.tbMessage.Multiline = true;
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbMessage.Size = new System.Drawing.Size(345, 65);
			this.tbMessage.TabIndex = 0;
			// 
			// pBar
			// 
			this.pBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.pBar.Location = new System.Drawing.Point(0, 0);
			this.pBar.Name = "pBar";
			this.pBar.Size = new System.Drawing.Size(345, 23);
			this.pBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.pBar.TabIndex = 1;
			// 
			// ProgressScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(345, 93);
			this.Controls.Add(this.pBar);
			this.Controls.Add(this.tbMessage);
			this.Name = "ProgressScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress...";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox tbMessage;
		private System.Windows.Forms.ProgressBar pBar;
	}
}
