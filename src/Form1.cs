/*
 * A Windows Forms disk benchmark that lists controllers, physical drives and logical volumes found
 * through WMI, then times sequential writes and reads on a chosen volume. The constructor fills
 * three list views via GetDiskInfo. Activating a volume row in ListView3 runs RunTest once per
 * block size from 4 KB to 2048 KB, each a write pass followed by a read pass over five scratch
 * files in a SaveToDelete folder. The radio buttons pick FileStream with OS caching or a raw
 * CreateFile handle wrapped in a FileStream, and NoCacheBox adds write-through to the cached path.
 * Timing uses the high-resolution performance counter, and progress shows in the status strip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Management;

namespace WindowsApplication3
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView ListView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ListView ListView2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView ListView3;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.ListView ListView4;
		private System.Windows.Forms.ColumnHeader columnHeader21;
		private System.Windows.Forms.ColumnHeader columnHeader22;
		/// <summary>
		/// Guards ListView3_ItemActivate against starting a second run, which could otherwise
		/// happen because Application.DoEvents inside the tests lets a new activation event be
		/// handled mid-benchmark.
		/// </summary>
		private bool busy = false;
		private System.Windows.Forms.Button InfoButton;
		private System.Windows.Forms.ColumnHeader columnHeader17;
		/// <summary>
		/// Only meaningful in the cached mode; WinButton_CheckedChanged enables it while WinButton
		/// is checked and clears it on every mode switch.
		/// </summary>
		private System.Windows.Forms.CheckBox NoCacheBox;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton WinButton;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox SizeBox;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
		private System.Windows.Forms.ToolStripProgressBar Bar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Opens the scratch files for the unbuffered mode; the returned handle is wrapped in a
		/// FileStream and closed separately with CloseHandle after the stream is closed.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError=true)] static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile); 
		[DllImport("kernel32.dll", SetLastError=true)] static extern int CloseHandle(IntPtr hObject); 
		/// <summary>
		/// The counter and its frequency give elapsed seconds as (end - start) / frequency, which
		/// GetWriteSpeed and GetReadSpeed use to compute MB/s.
		/// </summary>
		[DllImport("kernel32.dll")] static extern short QueryPerformanceCounter(ref long x); 
		[DllImport("kernel32.dll")] static extern short QueryPerformanceFrequency(ref long x); 

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, since it adds rows to the list views the
			// designer code creates.
			GetDiskInfo();

			//I don't use constants !
			NoCacheBox.Enabled = false;
			// Overrides the designer's checked state, because the unbuffered radio button starts
			// selected and the write-through option only applies to the cached mode.
			NoCacheBox.Checked=false;
			
			// SizeBox is a drop-down list, so this selects the matching "20" item rather than
			// typing free text; ListView3_ItemActivate parses this value.
			SizeBox.Text = "20";

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			// Components such as the menu and tooltip are owned by the container and only released
			// on an explicit dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.ListView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ListView2 = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.ListView3 = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.ListView4 = new System.Windows.Forms.ListView();
            this.columnHeader21 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader22 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.InfoButton = new System.Windows.Forms.Button();
            this.NoCacheBox = new System.Windows.Forms.CheckBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.WinButton = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.SizeBox = new System.Windows.Forms.ComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.Bar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListView1
            // 
            this.ListView1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ListView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.ListView1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListView1.Location = new System.Drawing.Point(8, 8);
            this.ListView1.Name = "ListView1";
            this.ListView1.Size = new System.Drawing.Size(1000, 104);
            this.ListView1.TabIndex = 4;
            this.ListView1.UseCompatibleStateImageBehavior = false;
            this.ListView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Controllers";
            this.columnHeader1.Width = 839;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Status";
            this.columnHeader2.Width = 160;
            // 
            // ListView2
            // 
            this.ListView2.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ListView2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader15,
            this.columnHeader11,
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14});
            this.ListView2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ListView2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListView2.Location = new System.Drawing.Point(8, 120);
            this.ListView2.Name = "ListView2";
            this.ListView2.Size = new System.Drawing.Size(1000, 136);
            this.ListView2.TabIndex = 5;
            this.ListView2.UseCompatibleStateImageBehavior = false;
            this.ListView2.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Interface";
            this.columnHeader10.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "DeviceID";
            this.columnHeader5.Width = 150;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "WMI Name";
            this.columnHeader6.Width = 250;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "MediaType";
            this.columnHeader8.Width = 180;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Model";
            this.columnHeader9.Width = 182;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Status";
            this.columnHeader15.Width = 160;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "SCSI Bus";
            this.columnHeader11.Width = 80;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "SCSI Lu";
            this.columnHeader12.Width = 70;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "SCSI Port";
            this.columnHeader13.Width = 70;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "SCSI Id";
            this.columnHeader14.Width = 70;
            // 
            // ListView3
            // 
            this.ListView3.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ListView3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListView3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader7,
            this.columnHeader16,
            this.columnHeader4});
            this.ListView3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ListView3.FullRowSelect = true;
            this.ListView3.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListView3.Location = new System.Drawing.Point(8, 260);
            this.ListView3.Name = "ListView3";
            this.ListView3.Size = new System.Drawing.Size(572, 244);
            this.ListView3.TabIndex = 6;
            this.toolTip1.SetToolTip(this.ListView3, "Select a drive to start the benchmark.");
            this.ListView3.UseCompatibleStateImageBehavior = false;
            this.ListView3.View = System.Windows.Forms.View.Details;
            this.ListView3.ItemActivate += new System.EventHandler(this.ListView3_ItemActivate);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Drive";
            this.columnHeader3.Width = 50;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Volume Name";
            this.columnHeader7.Width = 250;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "MediaType";
            this.columnHeader16.Width = 180;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Type";
            this.columnHeader4.Width = 90;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem5});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem3});
            this.menuItem1.Text = "&File";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 0;
            this.menuItem3.Text = "&Exit";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
            this.menuItem2.Text = "&Options";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "&Rescan Devices";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 2;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem6});
            this.menuItem5.Text = "&Help";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            this.menuItem6.Text = "&About";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // ListView4
            // 
            this.ListView4.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ListView4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListView4.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader21,
            this.columnHeader22,
            this.columnHeader17});
            this.ListView4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.ListView4.FullRowSelect = true;
            this.ListView4.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListView4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ListView4.Location = new System.Drawing.Point(588, 260);
            this.ListView4.Name = "ListView4";
            this.ListView4.Size = new System.Drawing.Size(420, 169);
            this.ListView4.TabIndex = 8;
            this.ListView4.UseCompatibleStateImageBehavior = false;
            this.ListView4.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader21
            // 
            this.columnHeader21.Text = "Block Size KB";
            this.columnHeader21.Width = 140;
            // 
            // columnHeader22
            // 
            this.columnHeader22.Text = "Write MB/Sec";
            this.columnHeader22.Width = 140;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Read MB/Sec";
            this.columnHeader17.Width = 140;
            // 
            // InfoButton
            // 
            this.InfoButton.BackColor = System.Drawing.Color.LightSteelBlue;
            this.InfoButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.InfoButton.Image = ((System.Drawing.Image)(resources.GetObject("InfoButton.Image")));
            this.InfoButton.Location = new System.Drawing.Point(588, 439);
            this.InfoButton.Name = "InfoButton";
            this.InfoButton.Size = new System.Drawing.Size(40, 40);
            this.InfoButton.TabIndex = 11;
            this.InfoButton.UseVisualStyleBackColor = false;
            this.InfoButton.Click += new System.EventHandler(this.InfoButton_Click);
            // 
            // NoCacheBox
            // 
            this.NoCacheBox.AutoSize = true;
            this.NoCacheBox.Checked = true;
            this.NoCacheBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.NoCacheBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NoCacheBox.Location = new System.Drawing.Point(664, 481);
            this.NoCacheBox.Name = "NoCacheBox";
            this.NoCacheBox.Size = new System.Drawing.Size(268, 17);
            this.NoCacheBox.TabIndex = 12;
            this.NoCacheBox.Text = "Disable Write Cache (WriteThrough Mode).";
            this.toolTip1.SetToolTip(this.NoCacheBox, "Use only OS caching for reading. ");
            this.NoCacheBox.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButton1.Location = new System.Drawing.Point(644, 439);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(175, 17);
            this.radioButton1.TabIndex = 14;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Use Unbuffered I/O mode.";
            this.toolTip1.SetToolTip(this.radioButton1, "Focus on raw disk performance.");
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // WinButton
            // 
            this.WinButton.AutoSize = true;
            this.WinButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WinButton.Location = new System.Drawing.Point(644, 458);
            this.WinButton.Name = "WinButton";
            this.WinButton.Size = new System.Drawing.Size(222, 17);
            this.WinButton.TabIndex = 15;
            this.WinButton.Text = "Use Windows (.NET) Disk Caching.";
            this.toolTip1.SetToolTip(this.WinButton, "Focus on generic OS performance.");
            this.WinButton.UseVisualStyleBackColor = true;
            this.WinButton.CheckedChanged += new System.EventHandler(this.WinButton_CheckedChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(881, 439);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Accuracy - Size (MB)";
            // 
            // SizeBox
            // 
            this.SizeBox.BackColor = System.Drawing.Color.LightSteelBlue;
            this.SizeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SizeBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.SizeBox.FormattingEnabled = true;
            this.SizeBox.Items.AddRange(new object[] {
            "20",
            "100",
            "500"});
            this.SizeBox.Location = new System.Drawing.Point(945, 458);
            this.SizeBox.Name = "SizeBox";
            this.SizeBox.Size = new System.Drawing.Size(63, 21);
            this.SizeBox.TabIndex = 17;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel,
            this.Bar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 508);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip1.TabIndex = 18;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = false;
            this.StatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.StatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(580, 17);
            this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Bar
            // 
            this.Bar.AutoSize = false;
            this.Bar.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.Bar.Name = "Bar";
            this.Bar.Size = new System.Drawing.Size(415, 16);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1016, 530);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.SizeBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WinButton);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.NoCacheBox);
            this.Controls.Add(this.InfoButton);
            this.Controls.Add(this.ListView4);
            this.Controls.Add(this.ListView3);
            this.Controls.Add(this.ListView2);
            this.Controls.Add(this.ListView1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ".NET 2.0 Disk Benchmark II © 2006 Alex Sample - FreeWare";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Runs five WMI queries in sequence: IDE and SCSI controllers go into ListView1, disk
		/// drives and then CD-ROM drives into ListView2, and logical disks into ListView3. Each
		/// call appends rows, so callers that rescan must clear the views first.
		/// </summary>
		private void GetDiskInfo()
		{
			//Get the windows Interface Controllers,first the IDE).
			ManagementObjectSearcher query = new ManagementObjectSearcher("Select * from Win32_IDEController");
			foreach (ManagementObject result in query.Get())
			{
				ListViewItem item1 = new ListViewItem((string)result.GetPropertyValue("Name"));
				item1.SubItems.Add((string)result.GetPropertyValue("Status"));
				ListView1.Items.Add(item1);
			}

			//The SCSI controllers.
			ManagementObjectSearcher query2 = new ManagementObjectSearcher("Select * from Win32_SCSIController");
			foreach (ManagementObject result in query2.Get())
			{
				ListViewItem item2 = new ListViewItem((string)result.GetPropertyValue("Name"));
				item2.SubItems.Add((string)result.GetPropertyValue("Status"));
				ListView1.Items.Add(item2);
			}

			//Now the phys drives connected to these controller.
			ManagementObjectSearcher query3 = new ManagementObjectSearcher("Select * from Win32_DiskDrive");
			foreach (ManagementObject result in query3.Get())
			{
				
				ListViewItem item1 = new ListViewItem((string)result.GetPropertyValue("InterfaceType"));
				item1.SubItems.Add((string)result.GetPropertyValue("DeviceID"));
				item1.SubItems.Add((string)result.GetPropertyValue("Caption"));
				item1.SubItems.Add((string)result.GetPropertyValue("MediaType"));
				item1.SubItems.Add((string)result.GetPropertyValue("Model"));
				item1.SubItems.Add((string)result.GetPropertyValue("Status"));

			
		
				# region SCSI Controllers
					// SCSI properties may come back null, so each is shown as "-" instead; the
					// four checks keep every row at the ten columns ListView2 defines.
					if(result.GetPropertyValue("SCSIBus") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSIBus").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSILogicalUnit") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSILogicalUnit").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSIPort") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSIPort").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSITargetId") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSITargetId").ToString()); else item1.SubItems.Add("-");
					
				#endregion

				ListView2.Items.Add(item1);
			}

			//Optical drives are not WMI IDrive but CdRomDrives.
			ManagementObjectSearcher query4 = new ManagementObjectSearcher("Select * from Win32_CDROMDrive");
			foreach (ManagementObject result in query4.Get())
			{
				
				// CD-ROM entries carry no interface type here, so the first column gets "-", and
				// RevisionLevel fills the column headed Model.
				ListViewItem item1 = new ListViewItem("-");
				item1.SubItems.Add((string)result.GetPropertyValue("DeviceID"));
				item1.SubItems.Add((string)result.GetPropertyValue("Caption"));
				item1.SubItems.Add((string)result.GetPropertyValue("MediaType"));
				item1.SubItems.Add((string)result.GetPropertyValue("RevisionLevel"));
				item1.SubItems.Add((string)result.GetPropertyValue("Status"));

			
		
				# region SCSI Controllers
					if(result.GetPropertyValue("SCSIBus") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSIBus").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSILogicalUnit") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSILogicalUnit").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSIPort") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSIPort").ToString()); else item1.SubItems.Add("-");

					if(result.GetPropertyValue("SCSITargetId") != null)
						item1.SubItems.Add(result.GetPropertyValue("SCSITargetId").ToString()); else item1.SubItems.Add("-");
					
				#endregion

				ListView2.Items.Add(item1);
			}
			
			//Now the logical volumes (railroaded in the same table).
			ManagementObjectSearcher query5 = new ManagementObjectSearcher("Select * from Win32_LogicalDisk");
			foreach (ManagementObject result in query5.Get())
			{
				// DeviceID is the drive designator such as "C:", which ListView3_ItemActivate
				// later joins with "\SaveToDelete" to build the test folder path. Description and
				// FileSystem land under the MediaType and Type headers.
				ListViewItem item1 = new ListViewItem((string)result.GetPropertyValue("DeviceID"));
				item1.SubItems.Add((string)result.GetPropertyValue("VolumeName"));
				item1.SubItems.Add((string)result.GetPropertyValue("Description"));
				item1.SubItems.Add((string)result.GetPropertyValue("FileSystem"));
				ListView3.Items.Add(item1);
			}




		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Clears the three device views before rescanning, since GetDiskInfo only appends;
		/// ListView4's benchmark results are left in place.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			ListView1.Items.Clear();
			ListView2.Items.Clear();
			ListView3.Items.Clear();
			GetDiskInfo();
		}

		#region Disk Benchmark Code (laugh or learn :-)

		/// <summary>
		/// Writes five files named bin0 to bin4 .benchdata in TestDir and returns their average
		/// MB/s rounded to three decimals. Example: DiskUsageMb 4 and BlockSizeKb 4 give
		/// BlockSizeBytes 4096 and BlockCount 4194304 / 4096 = 1024 blocks per file.
		/// </summary>
		private double DiskWriteTest(string TestDir , int BlockSizeKb , int DiskUsageMb)
		{
			Double[] Results = new Double[5];
			Results.Initialize();
			//Convert values
			int BlockSizeBytes = BlockSizeKb * 1024;
			int BlockCount = ((DiskUsageMb * 1024) * 1024) / BlockSizeBytes;
	
			//We create 5 files to execute the test , we do not count the file creation time.
			for (int a=0 ; a < Results.Length ; a++)
			{
				//This is MSDOS format not UNIX.
				string TestFile = TestDir + "\\bin" + a.ToString() + ".benchdata";
				//To not spoof results keep deleting the file each pass.
				File.Delete(TestFile);
				//Check for caching.
				
				//either OS Enforced , (and use Write cache) or disable write  only pure .NET framework calls 
				// , choose this option to use disk performance only.
				FileStream FS;
				// Cached mode uses FileStream with a BlockSizeBytes buffer, adding WriteThrough
				// when NoCacheBox is checked; otherwise the file is created through CreateFile and
				// the handle handed to FileStream.
				if (WinButton.Checked.Equals(true))
				{
					if(NoCacheBox.Checked.Equals(true))
					{
						Log("Starting write test in Windows Bufferd Mode , Write cache disabled (WriteThrough)");
						// FileMode.CreateNew fails if the file exists, which is why each file is
						// deleted first; the delete also means every pass writes a fresh file.
						FS = new FileStream(TestFile , FileMode.CreateNew , FileAccess.Write , FileShare.None , BlockSizeBytes , FileOptions.WriteThrough);
						Results[a] = GetWriteSpeed(FS , BlockCount , BlockSizeBytes);
						FS.Close();
					}
					else
					{
						Log("Starting write test in Windows Bufferd Mode");
						FS = new FileStream(TestFile , FileMode.CreateNew , FileAccess.Write , FileShare.None , BlockSizeBytes , FileOptions.SequentialScan);
						Results[a] = GetWriteSpeed(FS , BlockCount , BlockSizeBytes);
						FS.Close();
					}

				}
				else
				{	
					Log("Starting write test in direct unbuffered I/O Mode");
							
					#region API and Handle
					// API Wrapper around API File.Open
					//CreateFile( FileName
					//GENERIC_READ | GENERIC_WRITE
					// 0 = NoShare
					// CreationDisp
					//CREATE_NEW		// file must not exist
					//OPEN_EXISTING	// file must exist
					//FILE_FLAG_OVERLAPPED	// perform asynchronous reads/writes. ( Lpoverlap structure , Readfile and WriteFile returned immediatly )
					// FILE_FLAG_NO_BUFFERING 	// direct physical sectors bypass cache.  ( must use pointer and seek + writes in sector  512 /1024 )
					// FILE_FLAG_WRITE_THROUGH	// no cache only for wite. ( use with FILE_FLAG_NO_BUFFERING if you want true disk access.)
					//IntPtr.Zero		hTemplateFile

					//In fact ntfs and share memory has always a certain page cache size.
					IntPtr hHandle = CreateFile(TestFile, 0x40000000, 2, System.IntPtr.Zero , 0x00000001 ,0x20000000 , System.IntPtr.Zero) ;
					// The stream takes over the handle for writing; the handle is still closed
					// explicitly after FS.Close.
					FS = new FileStream(hHandle, FileAccess.Write , true, BlockSizeBytes);
					Results[a] = GetWriteSpeed(FS , BlockCount , BlockSizeBytes);
					FS.Close();
					CloseHandle(hHandle);
					#endregion

				}


			}

			//clean up.
			double ResultMbPerSec = (Results[0] + Results[1] + Results[2] + Results[3] +Results[4]) / 5 ;
			return Math.Round(ResultMbPerSec , 3);
		}

		/// <summary>
		/// Fills a block with random bytes and writes it BlockCount times, flushing after each
		/// write so every block reaches the stream's target inside the timed loop. The result is
		/// whole megabytes divided by elapsed seconds.
		/// </summary>
		private double GetWriteSpeed(FileStream FS , int BlockCount , int BlockSizeBytes)
		{
			Log("Writing " + BlockCount.ToString() + " blocks of "+ BlockSizeBytes.ToString() + " bytes");
			//we want to benchmark code not UI.
			Application.DoEvents();

			long StartCounter = 0 , EndCounter = 0 , Frequency = 0;
			byte[] WriteBytes = new byte[BlockSizeBytes];
			//cycle calculations.
			Random RandomGen = new Random();
			// Random bytes are regenerated for every block inside the loop too, so that cost is
			// included in the measured time.
			RandomGen.NextBytes(WriteBytes);
			
			
			Bar.Minimum = 0;
			// The bar's range is set per file, so Bar.Value = i walks from 1 to BlockCount.
			Bar.Maximum = BlockCount; 
			
			
			if(QueryPerformanceCounter(ref StartCounter) != 0)
			{
				for (int i = 1 ; i <= BlockCount ; i++)
				{
					Bar.Value = i;
					//according MS ~ 1024 randomdata chars per block.
					RandomGen.NextBytes(WriteBytes);
					FS.Write(WriteBytes , 0 , BlockSizeBytes);
					FS.Flush();
				}
		
		
				QueryPerformanceCounter(ref EndCounter);
				QueryPerformanceFrequency(ref Frequency);
		
			}

			// Integer arithmetic before the division: 1024 blocks of 4096 bytes give 4194304 /
			// 1048576 = 4 MB.
			Double TotalSizeMB = (BlockSizeBytes * BlockCount)/1048576;
			Double secs =((EndCounter-StartCounter)*1.0)/Frequency;
			return TotalSizeMB / secs;
		}

		/// <summary>
		/// Reads back the .benchdata files the preceding DiskWriteTest left in TestDir, one per
		/// pass, so it must run after the write test and relies on five such files being present.
		/// </summary>
		private double DiskReadTest(string TestDir , int BlockSizeKb)
		{
			//convert values
			int BlockSizeBytes = BlockSizeKb * 1024;
			Double[] Results = new double[5];
			Results.Initialize();

			//array string with created datafiles.
			string[] DataFiles = Directory.GetFiles(TestDir , "*.benchdata" ,SearchOption.TopDirectoryOnly);
			
			for(int cnt = 0;cnt < Results.Length;cnt++)
			{
				Application.DoEvents();
				// Cached mode opens the file with FileStream and SequentialScan; the other branch
				// opens an existing file through CreateFile and wraps the handle for reading.
				if (WinButton.Checked.Equals(true))
				{
					Log("Starting read test in Windows Bufferd Mode");
					FileStream FS = new FileStream(DataFiles[cnt], FileMode.Open, FileAccess.Read,FileShare.None, BlockSizeBytes, FileOptions.SequentialScan);
					Results[cnt] = GetReadSpeed(FS , BlockSizeBytes);
					FS.Close();
					FS.Dispose();
				}
				else
				{
					#region API File System.
					//here we hook in the generic file system API to hav direct control.
					//same as filestream.open
					Log("Starting read test in direct unbuffered I/O Mode");
					IntPtr hFileHandle = CreateFile(DataFiles[cnt] ,0x80000000 , 1 , System.IntPtr.Zero , 3 , 0x20000000 , System.IntPtr.Zero);
					//Pass to .NET.
					FileStream FS = new FileStream(hFileHandle , FileAccess.Read , true , BlockSizeBytes);
					Results[cnt] = GetReadSpeed(FS , BlockSizeBytes);
					FS.Close();
					FS.Dispose();
					CloseHandle(hFileHandle);
					#endregion

				}

			}

			// Clean up
			Log("Calculating average read results");
			// Same averaging as the write test: the five per-file rates summed, divided by 5 and
			// rounded to three decimals.
			double ResultMbPerSec = (Results[0] + Results[1] + Results[2] + Results[3] +Results[4]) / 5 ;
			return Math.Round(ResultMbPerSec , 3);
		}

		/// <summary>
		/// Allocates a buffer the size of the whole file and reads it block by block at increasing
		/// offsets, so the data ends up laid out in order in memory. For a 4 MB file and 4096-byte
		/// blocks BlockCount is 1024, and the rate is the file length divided by elapsed seconds,
		/// converted to MB.
		/// </summary>
		private double GetReadSpeed(FileStream fs , int BlockSizeBytes)
		{
			//this only needs to be a rough estimate in MB/Sec.
			long Frequency = 0 , StartCounter = 0 , EndCounter = 0;
			byte[] ReadBytes = new byte[(int)fs.Length];
			//calc the total blocks wee need to read.
			int BlockCount = ((int)fs.Length / BlockSizeBytes);

			Log("Synchronous Reading " + BlockCount.ToString() + " blocks of "+ BlockSizeBytes.ToString() + " bytes");
			Bar.Minimum = 0;
			Bar.Maximum = BlockCount; 
			
			
			
			if(QueryPerformanceCounter(ref StartCounter) != 0)
			{
				//start of data.
				int StartBlock = 0;
				//Read counter.
				int IncCounter = 1;

				for(;IncCounter <= BlockCount ; IncCounter++)
				{
					Bar.Value = IncCounter;
					// StartBlock advances by one block each pass, so the last read ends at
					// BlockCount * BlockSizeBytes, which is within the buffer because the count
					// was derived from the file length.
					fs.Read(ReadBytes, StartBlock, BlockSizeBytes);
					//calc start block.
					StartBlock += BlockSizeBytes;
				}
		
				QueryPerformanceCounter(ref EndCounter);
				QueryPerformanceFrequency(ref Frequency);

			}


			//Subtract Start Value from End Value to get time passed.These numbers are almost certainly
			//too small to be accurate, but in theory they will scale up linearly, so as long as we
			//measure several buffer sizes and compare them, we'll get an accurate picture of disk speed.
			double secs = (EndCounter - StartCounter)*1.0/Frequency;
			// Calculate Disk Speed.	
			return (ReadBytes.Length/secs)/1048576;

		}

		#endregion

		#region Control Code.
		/// <summary>
		/// Runs the full benchmark on the activated volume: the size from SizeBox is split across
		/// the five files of each pass, so 20 MB gives divs = 4 MB per file. Any existing test
		/// folder is removed first, and a failure to create it is reported as a read-only drive and
		/// skips the tests.
		/// </summary>
		private void ListView3_ItemActivate(object sender, System.EventArgs e)
		{

			if (busy) return;
			if (ListView3.SelectedItems.Count == 0) return;
			// Set before any work and cleared only in the finally block, so an exception in a test
			// still releases the guard and restores the cursor.
			busy = true;
			this.Cursor = Cursors.WaitCursor;


			//if a user picks a new drive clean temp screen results.
			ListView4.Items.Clear();
			string drive = ListView3.SelectedItems[0].Text;
			//Ok but now we also have to devide size because we do 5 cycles , so the standard  20 MB = 4 * 5 files.
			int divs = int.Parse(SizeBox.Text) / 5 ;
			//Bench path.
			string TestPath = drive + "\\SaveToDelete";
			//If it exists delete previous one.
			if (Directory.Exists(TestPath).Equals(true))
			{
				Directory.Delete(TestPath,true);
			}

			bool Overide = false; 
			try
			{
				Directory.CreateDirectory(TestPath);
			}
			catch(Exception)
			{
				MessageBox.Show("The selected drive is Read-Only , skipping benchmark" , this.Text , 
					MessageBoxButtons.OK , MessageBoxIcon.Information);
				Overide = true;
			}

			//megadirty lol , wannabe type coding , never mind asm programmers.
			try
			{
				if(Overide.Equals(false))
				{
					//Fire away.
					int[] BlockSizesKb = {4, 8 , 16 , 32 , 64 , 128 , 256 , 512 , 1024 , 2048};
					// Each size adds one row to ListView4, from 4 KB to 2048 KB, running strictly
					// one after another on the UI thread.
					foreach(int size in BlockSizesKb)
					{
						RunTest(TestPath , size , divs);
					}

					Log("Sleeping");
					Bar.Value = 0;
				}
			}
			finally
			{
				// Clean up
				if(Directory.Exists(TestPath).Equals(true))
					Directory.Delete(TestPath, true);


			
				//Yes baby reset cursor.
				this.Cursor = Cursors.Arrow;
				busy = false;
			}

			
		}

		/// <summary>
		/// Adds a placeholder row first so the user sees the block size while tests run, then fills
		/// the write and read cells in turn. The write must come first because the read test opens
		/// the files it creates.
		/// </summary>
		private void RunTest(string Path , int BlockSize , int DiskUsageMb)
		{
			ListViewItem item = new ListViewItem(BlockSize.ToString());
			item.SubItems.Add("In Progress ...");
			item.SubItems.Add("Scheduled   ...");
			ListView4.Items.Add(item);
			//now start write test.
			double Write=DiskWriteTest(Path , BlockSize , DiskUsageMb);
			item.SubItems[1].Text = Write.ToString();
			//read test
			double Read=DiskReadTest(Path , BlockSize);
			item.SubItems[2].Text = Read.ToString();

		}
		#endregion

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			ShowAbout();
		}

		private void InfoButton_Click(object sender, System.EventArgs e)
		{
			ShowAbout();
		}

		private void ShowAbout()
		{
			AboutBox1 AboutForm = new AboutBox1();
			AboutForm.Show();
		}

		/// <summary>
		/// Fires both when WinButton is selected and when it is deselected; either way the checkbox
		/// is cleared, so write-through never carries over into the other mode.
		/// </summary>
		private void WinButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(WinButton.Checked.Equals(true))
			{
				NoCacheBox.Enabled = true;
				NoCacheBox.Checked=false;
			}
			else
			{
				NoCacheBox.Enabled = false;
				NoCacheBox.Checked=false;
			}
		}

		/// <summary>
		/// Status text is replaced on every call, so it only ever shows the latest step.
		/// </summary>
		private void Log(string Info)
		{
			StatusLabel.Text = " Current Action : " + Info + ".";
		}
	}

}
