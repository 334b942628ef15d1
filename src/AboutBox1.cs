using System;
using System.Windows.Forms;

namespace WindowsApplication3
{
	public class AboutBox1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label ProductLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Label CopyrightLabel;
		private System.Windows.Forms.Button OkButton;

		public AboutBox1()
		{
			InitializeComponent();
			// The version text is set after InitializeComponent, because that method creates this
			// label without giving it any text.
			VersionLabel.Text = "Version " + Application.ProductVersion;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ProductLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.CopyrightLabel = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ProductLabel
			// 
			this.ProductLabel.AutoSize = true;
			this.ProductLabel.Location = new System.Drawing.Point(12, 12);
			this.ProductLabel.Name = "ProductLabel";
			this.ProductLabel.Text = ".NET 2.0 Disk Benchmark II";
			// 
			// VersionLabel
			// 
			this.VersionLabel.AutoSize = true;
			this.VersionLabel.Location = new System.Drawing.Point(12, 36);
			this.VersionLabel.Name = "VersionLabel";
			// 
			// CopyrightLabel
			// 
			this.CopyrightLabel.AutoSize = true;
			this.CopyrightLabel.Location = new System.Drawing.Point(12, 60);
			this.CopyrightLabel.Name = "CopyrightLabel";
			this.CopyrightLabel.Text = "© 2006 Alex Sample - FreeWare";
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(197, 90);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 23);
			this.OkButton.Text = "&OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// AboutBox1
			// 
			this.AcceptButton = this.OkButton;
			this.ClientSize = new System.Drawing.Size(284, 125);
			this.Controls.Add(this.ProductLabel);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.CopyrightLabel);
			this.Controls.Add(this.OkButton);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About .NET 2.0 Disk Benchmark II";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
