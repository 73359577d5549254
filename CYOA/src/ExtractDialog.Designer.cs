namespace CYOA
{
	partial class ExtractDialog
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
			this.btnOK = new System.Windows.Forms.Button();
			this.lblExtractTo = new System.Windows.Forms.Label();
			this.tbExtractTo = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(283, 54);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "Extract";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblExtractTo
			// 
			this.lblExtractTo.AutoSize = true;
			this.lblExtractTo.Location = new System.Drawing.Point(12, 11);
			this.lblExtractTo.Name = "lblExtractTo";
			this.lblExtractTo.Size = new System.Drawing.Size(63, 12);
			this.lblExtractTo.TabIndex = 1;
			this.lblExtractTo.Text = "&Extract To...";
			// 
			// tbExtractTo
			// 
			this.tbExtractTo.Location = new System.Drawing.Point(12, 26);
			this.tbExtractTo.Name = "tbExtractTo";
			this.tbExtractTo.Size = new System.Drawing.Size(346, 22);
			this.tbExtractTo.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(202, 54);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ExtractDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(370, 88);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tbExtractTo);
			this.Controls.Add(this.lblExtractTo);
			this.Controls.Add(this.btnOK);
			this.Name = "ExtractDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ExtractDialog";
			this.Load += new System.EventHandler(this.ExtractDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblExtractTo;
		private System.Windows.Forms.TextBox tbExtractTo;
		private System.Windows.Forms.Button btnCancel;
	}
}
