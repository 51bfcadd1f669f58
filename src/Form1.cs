/*
 * Saves screenshots to numbered image files and can also copy each one to the clipboard and open
 * it. The image is either the screen containing point (0,0), a chosen rectangle, or the foreground
 * window. The check boxes, radio buttons, combo boxes and text fields only set fields. TakeScreen
 * reads those fields when the button, the tray menu item or the ScreenH hotkey fires. Region mode
 * relies on FormSelect calling SetSelection with a size and an origin before the capture. Each
 * saved path goes to one FormLogs instance, and the tray icon keeps the app reachable while the
 * form is hidden.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using CodeProject.SystemHotkey;

namespace hotkeytest
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Hotkey component whose Pressed event runs the same handler as the Take a Screenshot
		/// button; ChangeKeys swaps its Shortcut when comboTake changes.
		/// </summary>
		private CodeProject.SystemHotkey.SystemHotkey ScreenH;
		private System.Windows.Forms.Button butTakeScreen;
		private System.Windows.Forms.Button butSelection;
		private System.Windows.Forms.ComboBox comboFormat;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox fieldName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button butChangeFolder;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox fieldFolder;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.FolderBrowserDialog fbd;

		/// <summary>
		/// Both dimensions come from the screen containing point (0,0) and are read once, when the
		/// form is built; they only seed the default region size.
		/// </summary>
		private int scrWidth = Screen.GetBounds(new Point(0, 0)).Width;
		private int scrHeight = Screen.GetBounds(new Point(0, 0)).Height;

		/// <summary>
		/// Kept in step with the extension by comboFormat_SelectedIndexChanged, so a saved file's
		/// suffix matches its encoding.
		/// </summary>
		private ImageFormat imageFormat = ImageFormat.Png;
		private string extension = ".png";

		private string strFolder = Environment.CurrentDirectory;
		private string strName = "Screenshot";

		private bool isFull = true;
		/// <summary>
		/// Numeric suffix for the next file name; TakeScreen raises it after each save and CheckNb
		/// skips past names already on disk.
		/// </summary>
		private int screenNb = 0;

        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioRegion;
		private System.Windows.Forms.RadioButton radioFull;

		bool isView = false;

		/// <summary>
		/// Second hotkey, wired to buttonSelection_Click, so it opens the region selector rather
		/// than capturing.
		/// </summary>
		private CodeProject.SystemHotkey.SystemHotkey RegionH;
		private System.Windows.Forms.ComboBox comboSelect;
		private System.Windows.Forms.ComboBox comboTake;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button butLogs;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox checkPreview;
		private System.Windows.Forms.CheckBox checkHide;
		bool isHide;

		/// <summary>
		/// Mode flags set by the three radio buttons in one group box; TakeScreen tests isFull,
		/// then isRegion, then isActive, and runs only the first one that is set.
		/// </summary>
		bool isRegion = false;

		/// <summary>
		/// Size and origin of the region capture, replaced through SetSelection; until then the
		/// region is the whole screen from (0,0).
		/// </summary>
		Size size;
		Point pt;

		/// <summary>
		/// One FormLogs instance for the form's lifetime, so the logged paths build up across
		/// captures and reopenings.
		/// </summary>
		FormLogs formLogs;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenuStrip contextIcon;
		private System.Windows.Forms.ToolStripMenuItem contextTake;
		private System.Windows.Forms.ToolStripMenuItem contextRegion;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem mainFormToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem logsToolStripMenuItem;
		private System.Windows.Forms.RadioButton radioActive;
		private System.Windows.Forms.CheckBox checkCopy;
		private System.Windows.Forms.ToolStripMenuItem menuWebsite;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		bool isActive;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			size = new Size(scrWidth, scrHeight);
			pt = new Point(0,0);

			// Setting these indexes raises the SelectedIndexChanged handlers, which apply PNG, F1
			// for ScreenH and F2 for RegionH.
			comboFormat.SelectedIndex = 0;
			comboTake.SelectedIndex = 0;
			comboSelect.SelectedIndex = 1;

			fieldFolder.Text = Environment.CurrentDirectory;

			formLogs = new FormLogs();
		}

		private void buttonScreen_Click(object sender, System.EventArgs e)
		{
			TakeScreen();
		}

		private void TakeScreen()
		{
			// The text boxes are read again here because their Leave handlers may not have fired,
			// for example when a hotkey triggers the capture while a box still has focus.
			strName = fieldName.Text;
			strFolder = fieldFolder.Text;

			// Hiding first keeps the form out of the capture; nothing here shows it again.
			if(isHide)
				this.Hide();

			try
			{
				int ScreenWidth, ScreenHeight;
				string path;

				Bitmap myImage;
				Graphics myGraphics;

				Rectangle rect = Screen.GetBounds(new Point(0,0));
				ScreenWidth = rect.Width;
				ScreenHeight = rect.Height;
				// This early path is only what gets logged and opened when none of the three mode
				// branches runs.
				path = strFolder + System.IO.Path.DirectorySeparatorChar + strName + screenNb + extension;

				if(isFull)
				{
					myImage = new Bitmap(ScreenWidth, ScreenHeight);
					myGraphics = Graphics.FromImage(myImage);
					myGraphics.CopyFromScreen(0, 0, 0, 0, new Size(ScreenWidth, ScreenHeight));
					myGraphics.Dispose();
					// CheckNb can raise screenNb, so the path must be rebuilt after it. Example:
					// name "Screenshot", PNG, counter 0, and Screenshot0.png and Screenshot1.png
					// exist. CheckNb stops at 2, the file saved is Screenshot2.png, and the
					// counter then becomes 3.
					CheckNb();
					path = strFolder + System.IO.Path.DirectorySeparatorChar + strName + screenNb + extension;
					myImage.Save(path, imageFormat);
					screenNb ++;
					// The clipboard keeps the copied image, so only an uncopied one is released here.
					if(checkCopy.Checked)
						Clipboard.SetImage(myImage);
					else
						myImage.Dispose();
				}
				else if(isRegion)
				{
					myImage = new Bitmap(size.Width, size.Height);
					myGraphics = Graphics.FromImage(myImage);
					// Copies the size-sized block whose upper-left corner on screen is pt onto the
					// bitmap's origin.
					myGraphics.CopyFromScreen(pt.X, pt.Y, 0, 0, size);
					myGraphics.Dispose();
					CheckNb();
					path = strFolder + System.IO.Path.DirectorySeparatorChar + strName + screenNb + extension;
					myImage.Save(path, imageFormat);
					screenNb ++;
					if(checkCopy.Checked)
						Clipboard.SetImage(myImage);
					else
						myImage.Dispose();
				}

				else if(isActive)
				{
					// The handle is whichever window has focus at this moment, which can be this
					// form when the capture starts from its own button.
					myImage = (Bitmap) CaptureWindow( GetForegroundWindow() );				
					CheckNb();
					path = strFolder + System.IO.Path.DirectorySeparatorChar + strName + screenNb + extension;
					myImage.Save(path, imageFormat);
					screenNb ++;
					if(checkCopy.Checked)
						Clipboard.SetImage(myImage);
					else
						myImage.Dispose();
				}



				// Runs after any mode branch; a failed save jumps to the catch, so only saved
				// paths are logged.
				formLogs.AddLogs(path);

				if(isView)
				{
					// Opens the saved file with the program the shell associates with its
					// extension.
					System.Diagnostics.Process.Start(path);
				}
			}
			catch
			{
                MessageBox.Show("An error has occured", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Recursively raises screenNb until the name built from the current folder, name, number
		/// and extension does not exist. It returns at once when the first candidate is free.
		/// </summary>
		private void CheckNb()
		{
			string path;
			path = strFolder + System.IO.Path.DirectorySeparatorChar + strName + screenNb + extension;

			if(System.IO.File.Exists(path))
			{
				screenNb ++;
				CheckNb();
			}
		}

		private void buttonSelection_Click(object sender, System.EventArgs e)
		{
			// The selector opens in region or active-window mode, because only isFull blocks it.
			if(!isFull)
			{
				FormSelect formSelect = new FormSelect(this);
				formSelect.Show();
				formSelect.BringToFront();
			}
		}

		/// <summary>
		/// Called back by FormSelect; the values are used only by the region branch of TakeScreen.
		/// </summary>
		public void SetSelection(Size sz, Point point)
		{
			this.size = sz;
			this.pt = point;

		}

		private void comboFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The compared strings must match the comboFormat items exactly; text that matches
			// none leaves the previous format and extension in place.
			string str = comboFormat.SelectedItem.ToString();

			if(str == "Png")
			{
				imageFormat = ImageFormat.Png;
				extension = ".png";
			}
			else if(str == "Jpeg")
			{
				imageFormat = ImageFormat.Jpeg;
				extension = ".jpeg";
			}
			else if(str == "Bmp")
			{
				imageFormat = ImageFormat.Bmp;
				extension = ".bmp";
			}
			else if(str == "Gif")
			{
				imageFormat = ImageFormat.Gif;
				extension = ".gif";
			}
			else if(str == "Tiff")
			{
				imageFormat = ImageFormat.Tiff;
				extension = ".tiff";
			}

		}

		private void fieldFolder_Leave(object sender, System.EventArgs e)
		{
			strFolder = fieldFolder.Text;
		}

		private void fieldName_Leave(object sender, System.EventArgs e)
		{
			// An empty name falls back to the default so generated file names never start with
			// just the number.
			if(fieldName.Text == "")
				fieldName.Text = "Screenshot";

			strName = fieldName.Text;
		}

		private void butChangeFolder_Click(object sender, System.EventArgs e)
		{
			if(fbd.ShowDialog() == DialogResult.OK)
			{
				// Only the text box is updated here; strFolder follows when the box loses focus or
				// when TakeScreen next reads it.
				fieldFolder.Text = fbd.SelectedPath;
			}
		}

		private void fieldName_TextChanged(object sender, System.EventArgs e)
		{
			// A new name restarts numbering at 0; CheckNb still skips any files that already use
			// it.
			screenNb = 0; 
		}

		private void radioRegion_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioRegion.Checked)
			{
				this.butSelection.Enabled = true;
				// The region selector button, tray item and hotkey combo are enabled together only
				// while region mode is on.
				this.contextRegion.Enabled = true;
				this.comboSelect.Enabled = true;
				isRegion = true;

			}
			else
			{
				this.butSelection.Enabled = false;
				this.contextRegion.Enabled = false;
				this.comboSelect.Enabled = false;
				isRegion = false;
			}
		}

		private void radioFull_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioFull.Checked)
				isFull = true;
			else
				isFull = false;
		}

		private void comboTake_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeKeys(comboTake, ScreenH);
		}

		private void comboSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeKeys(comboSelect, RegionH);
		}

		/// <summary>
		/// Maps the combo item text to a Shortcut value on the given hotkey. Both combos share the
		/// same item list, so every item has a match; text with no match leaves the current
		/// shortcut unchanged.
		/// </summary>
		private void ChangeKeys(ComboBox combo, SystemHotkey sh)
		{
			string select = combo.SelectedItem.ToString();
	
			if(select == "F1")
				sh.Shortcut = Shortcut.F1;
			else if(select == "F2")
				sh.Shortcut = Shortcut.F2;
			else if(select == "F3")
				sh.Shortcut = Shortcut.F3;
			else if(select == "F4")
				sh.Shortcut = Shortcut.F4;
			else if(select == "F5")
				sh.Shortcut = Shortcut.F5;
			else if(select == "F6")
				sh.Shortcut = Shortcut.F6;
			else if(select == "F7")
				sh.Shortcut = Shortcut.F7;
			else if(select == "F8")
				sh.Shortcut = Shortcut.F8;
			else if(select == "F9")
				sh.Shortcut = Shortcut.F9;
			else if(select == "F10")
				sh.Shortcut = Shortcut.F10;
			else if(select == "F11")
				sh.Shortcut = Shortcut.F11;
			else if(select == "F12")
				sh.Shortcut = Shortcut.F12;
			else if(select == "Ctrl + A")
				sh.Shortcut = Shortcut.CtrlA;
			else if(select == "Ctrl + B")
				sh.Shortcut = Shortcut.CtrlB;
			else if(select == "Ctrl + C")
				sh.Shortcut = Shortcut.CtrlC;
			else if(select == "Ctrl + D")
				sh.Shortcut = Shortcut.CtrlD;
			else if(select == "Ctrl + E")
				sh.Shortcut = Shortcut.CtrlE;
			else if(select == "Ctrl + F")
				sh.Shortcut = Shortcut.CtrlF;
			else if(select == "Ctrl + G")
				sh.Shortcut = Shortcut.CtrlG;
			else if(select == "Ctrl + H")
				sh.Shortcut = Shortcut.CtrlH;
			else if(select == "Ctrl + I")
				sh.Shortcut = Shortcut.CtrlI;
			else if(select == "Ctrl + J")
				sh.Shortcut = Shortcut.CtrlJ;
			else if(select == "Ctrl + K")
				sh.Shortcut = Shortcut.CtrlK;
			else if(select == "Ctrl + L")
				sh.Shortcut = Shortcut.CtrlL;
			else if(select == "Ctrl + M")
				sh.Shortcut = Shortcut.CtrlM;
			else if(select == "Ctrl + N")
				sh.Shortcut = Shortcut.CtrlN;
			else if(select == "Ctrl + O")
				sh.Shortcut = Shortcut.CtrlO;
			else if(select == "Ctrl + P")
				sh.Shortcut = Shortcut.CtrlP;
			else if(select == "Ctrl + Q")
				sh.Shortcut = Shortcut.CtrlQ;
			else if(select == "Ctrl + R")
				sh.Shortcut = Shortcut.CtrlR;
			else if(select == "Ctrl + S")
				sh.Shortcut = Shortcut.CtrlS;
			else if(select == "Ctrl + T")
				sh.Shortcut = Shortcut.CtrlT;
			else if(select == "Ctrl + U")
				sh.Shortcut = Shortcut.CtrlU;
			else if(select == "Ctrl + V")
				sh.Shortcut = Shortcut.CtrlV;
			else if(select == "Ctrl + W")
				sh.Shortcut = Shortcut.CtrlW;
			else if(select == "Ctrl + X")
				sh.Shortcut = Shortcut.CtrlX;
			else if(select == "Ctrl + Y")
				sh.Shortcut = Shortcut.CtrlY;
			else if(select == "Ctrl + Z")
				sh.Shortcut = Shortcut.CtrlZ;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container owns the tooltip, tray icon, context menu and both
				// hotkey components, so they are released here.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{		
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.butTakeScreen = new System.Windows.Forms.Button();
			this.butSelection = new System.Windows.Forms.Button();
			this.fieldName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.butChangeFolder = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.fieldFolder = new System.Windows.Forms.TextBox();
			this.comboFormat = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioActive = new System.Windows.Forms.RadioButton();
			this.radioRegion = new System.Windows.Forms.RadioButton();
			this.radioFull = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.fbd = new System.Windows.Forms.FolderBrowserDialog();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.comboTake = new System.Windows.Forms.ComboBox();
			this.comboSelect = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.butLogs = new System.Windows.Forms.Button();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkPreview = new System.Windows.Forms.CheckBox();
			this.checkCopy = new System.Windows.Forms.CheckBox();
			this.checkHide = new System.Windows.Forms.CheckBox();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextTake = new System.Windows.Forms.ToolStripMenuItem();
			this.contextRegion = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mainFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.logsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuWebsite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ScreenH = new CodeProject.SystemHotkey.SystemHotkey(this.components);
			this.RegionH = new CodeProject.SystemHotkey.SystemHotkey(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.contextIcon.SuspendLayout();
			this.SuspendLayout();
			// 
			// butTakeScreen
			// 
			this.butTakeScreen.Location = new System.Drawing.Point(12, 216);
			this.butTakeScreen.Name = "butTakeScreen";
			this.butTakeScreen.Size = new System.Drawing.Size(129, 23);
			this.butTakeScreen.TabIndex = 0;
			this.butTakeScreen.Text = "Take a Screenshot";
			this.butTakeScreen.UseVisualStyleBackColor = true;
			this.butTakeScreen.Click += new System.EventHandler(this.buttonScreen_Click);
			// 
			// butSelection
			// 
			this.butSelection.Enabled = false;
			this.butSelection.Image = ((System.Drawing.Image)(resources.GetObject("butSelection.Image")));
			this.butSelection.Location = new System.Drawing.Point(118, 65);
			this.butSelection.Name = "butSelection";
			this.butSelection.Size = new System.Drawing.Size(99, 23);
			this.butSelection.TabIndex = 1;
			this.butSelection.Text = "Select region";
			this.butSelection.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.butSelection.UseVisualStyleBackColor = true;
			this.butSelection.Click += new System.EventHandler(this.buttonSelection_Click);
			// 
			// fieldName
			// 
			this.fieldName.Location = new System.Drawing.Point(81, 77);
			this.fieldName.Name = "fieldName";
			this.fieldName.Size = new System.Drawing.Size(121, 20);
			this.fieldName.TabIndex = 6;
			this.fieldName.Text = "Screenshot";
			this.toolTip.SetToolTip(this.fieldName, "Each screenshot will have that name plus a number");
			this.fieldName.TextChanged += new System.EventHandler(this.fieldName_TextChanged);
			this.fieldName.Leave += new System.EventHandler(this.fieldName_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Image name";
			this.toolTip.SetToolTip(this.label3, "Each screenshot will have that name plus a number");
			// 
			// butChangeFolder
			// 
			this.butChangeFolder.Location = new System.Drawing.Point(208, 47);
			this.butChangeFolder.Name = "butChangeFolder";
			this.butChangeFolder.Size = new System.Drawing.Size(52, 23);
			this.butChangeFolder.TabIndex = 4;
			this.butChangeFolder.Text = "Change";
			this.butChangeFolder.UseVisualStyleBackColor = true;
			this.butChangeFolder.Click += new System.EventHandler(this.butChangeFolder_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(36, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Folder";
			// 
			// fieldFolder
			// 
			this.fieldFolder.Location = new System.Drawing.Point(81, 49);
			this.fieldFolder.Name = "fieldFolder";
			this.fieldFolder.Size = new System.Drawing.Size(121, 20);
			this.fieldFolder.TabIndex = 2;
			this.fieldFolder.Leave += new System.EventHandler(this.fieldFolder_Leave);
			// 
			// comboFormat
			// 
			this.comboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboFormat.FormattingEnabled = true;
			this.comboFormat.Items.AddRange(new object[] {
            "Png",
            "Bmp",
            "Jpeg",
            "Gif",
            "Tiff"});
			this.comboFormat.Location = new System.Drawing.Point(81, 22);
			this.comboFormat.Name = "comboFormat";
			this.comboFormat.Size = new System.Drawing.Size(121, 21);
			this.comboFormat.TabIndex = 1;
			this.comboFormat.SelectedIndexChanged += new System.EventHandler(this.comboFormat_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Image format";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioActive);
			this.groupBox1.Controls.Add(this.radioRegion);
			this.groupBox1.Controls.Add(this.butSelection);
			this.groupBox1.Controls.Add(this.radioFull);
			this.groupBox1.Location = new System.Drawing.Point(294, 10);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(249, 107);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Region";
			// 
			// radioActive
			// 
			this.radioActive.AutoSize = true;
			this.radioActive.Location = new System.Drawing.Point(11, 45);
			this.radioActive.Name = "radioActive";
			this.radioActive.Size = new System.Drawing.Size(97, 17);
			this.radioActive.TabIndex = 2;
			this.radioActive.TabStop = true;
			this.radioActive.Text = "Active Window";
			this.radioActive.UseVisualStyleBackColor = true;
			this.radioActive.CheckedChanged += new System.EventHandler(this.radioActive_CheckedChanged);
			// 
			// radioRegion
			// 
			this.radioRegion.AutoSize = true;
			this.radioRegion.Location = new System.Drawing.Point(11, 68);
			this.radioRegion.Name = "radioRegion";
			this.radioRegion.Size = new System.Drawing.Size(101, 17);
			this.radioRegion.TabIndex = 1;
			this.radioRegion.Text = "Specified region";
			this.radioRegion.UseVisualStyleBackColor = true;
			this.radioRegion.CheckedChanged += new System.EventHandler(this.radioRegion_CheckedChanged);
			// 
			// radioFull
			// 
			this.radioFull.AutoSize = true;
			this.radioFull.Checked = true;
			this.radioFull.Location = new System.Drawing.Point(11, 22);
			this.radioFull.Name = "radioFull";
			this.radioFull.Size = new System.Drawing.Size(73, 17);
			this.radioFull.TabIndex = 0;
			this.radioFull.TabStop = true;
			this.radioFull.Text = "Fullscreen";
			this.radioFull.UseVisualStyleBackColor = true;
			this.radioFull.CheckedChanged += new System.EventHandler(this.radioFull_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Take a screenshot";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 55);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(87, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Select the region";
			// 
			// comboTake
			// 
			this.comboTake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboTake.FormattingEnabled = true;
			this.comboTake.Items.AddRange(new object[] {
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12",
            "Ctrl + A",
            "Ctrl + B",
            "Ctrl + C",
            "Ctrl + D",
            "Ctrl + E",
            "Ctrl + F",
            "Ctrl + G",
            "Ctrl + H",
            "Ctrl + I",
            "Ctrl + J",
            "Ctrl + K",
            "Ctrl + L",
            "Ctrl + M",
            "Ctrl + N",
            "Ctrl + O",
            "Ctrl + P",
            "Ctrl + Q",
            "Ctrl + R",
            "Ctrl + S",
            "Ctrl + T",
            "Ctrl + U",
            "Ctrl + V",
            "Ctrl + W",
            "Ctrl + X",
            "Ctrl + Y",
            "Ctrl + Z"});
			this.comboTake.Location = new System.Drawing.Point(110, 23);
			this.comboTake.Name = "comboTake";
			this.comboTake.Size = new System.Drawing.Size(121, 21);
			this.comboTake.TabIndex = 2;
			this.comboTake.SelectedIndexChanged += new System.EventHandler(this.comboTake_SelectedIndexChanged);
			// 
			// comboSelect
			// 
			this.comboSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSelect.Enabled = false;
			this.comboSelect.FormattingEnabled = true;
			this.comboSelect.Items.AddRange(new object[] {
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12",
            "Ctrl + A",
            "Ctrl + B",
            "Ctrl + C",
            "Ctrl + D",
            "Ctrl + E",
            "Ctrl + F",
            "Ctrl + G",
            "Ctrl + H",
            "Ctrl + I",
            "Ctrl + J",
            "Ctrl + K",
            "Ctrl + L",
            "Ctrl + M",
            "Ctrl + N",
            "Ctrl + O",
            "Ctrl + P",
            "Ctrl + Q",
            "Ctrl + R",
            "Ctrl + S",
            "Ctrl + T",
            "Ctrl + U",
            "Ctrl + V",
            "Ctrl + W",
            "Ctrl + X",
            "Ctrl + Y",
            "Ctrl + Z"});
			this.comboSelect.Location = new System.Drawing.Point(110, 52);
			this.comboSelect.Name = "comboSelect";
			this.comboSelect.Size = new System.Drawing.Size(121, 21);
			this.comboSelect.TabIndex = 3;
			this.comboSelect.SelectedIndexChanged += new System.EventHandler(this.comboSelect_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.fieldName);
			this.groupBox2.Controls.Add(this.comboFormat);
			this.groupBox2.Controls.Add(this.fieldFolder);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.butChangeFolder);
			this.groupBox2.Location = new System.Drawing.Point(14, 10);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(274, 107);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Saving";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.comboTake);
			this.groupBox3.Controls.Add(this.comboSelect);
			this.groupBox3.Location = new System.Drawing.Point(294, 123);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(249, 87);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Hotkeys";
			// 
			// butLogs
			// 
			this.butLogs.Location = new System.Drawing.Point(159, 216);
			this.butLogs.Name = "butLogs";
			this.butLogs.Size = new System.Drawing.Size(129, 23);
			this.butLogs.TabIndex = 9;
			this.butLogs.Text = "Logs";
			this.butLogs.UseVisualStyleBackColor = true;
			this.butLogs.Click += new System.EventHandler(this.butLogs_Click);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.checkPreview);
			this.groupBox4.Controls.Add(this.checkCopy);
			this.groupBox4.Controls.Add(this.checkHide);
			this.groupBox4.Location = new System.Drawing.Point(14, 123);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(274, 87);
			this.groupBox4.TabIndex = 10;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Other";
			// 
			// checkPreview
			// 
			this.checkPreview.AutoSize = true;
			this.checkPreview.Location = new System.Drawing.Point(13, 38);
			this.checkPreview.Name = "checkPreview";
			this.checkPreview.Size = new System.Drawing.Size(218, 17);
			this.checkPreview.TabIndex = 1;
			this.checkPreview.Text = "View the screenshot after it\'s been taken";
			this.checkPreview.UseVisualStyleBackColor = true;
			this.checkPreview.CheckedChanged += new System.EventHandler(this.checkPreview_CheckedChanged);
			// 
			// checkCopy
			// 
			this.checkCopy.AutoSize = true;
			this.checkCopy.Location = new System.Drawing.Point(13, 57);
			this.checkCopy.Name = "checkCopy";
			this.checkCopy.Size = new System.Drawing.Size(163, 17);
			this.checkCopy.TabIndex = 11;
			this.checkCopy.Text = "Copy screenshot to clipboard";
			this.checkCopy.UseVisualStyleBackColor = true;
			// 
			// checkHide
			// 
			this.checkHide.AutoSize = true;
			this.checkHide.Location = new System.Drawing.Point(13, 19);
			this.checkHide.Name = "checkHide";
			this.checkHide.Size = new System.Drawing.Size(195, 17);
			this.checkHide.TabIndex = 0;
			this.checkHide.Text = "Hide the form before the screenshot";
			this.checkHide.UseVisualStyleBackColor = true;
			this.checkHide.CheckedChanged += new System.EventHandler(this.checkHide_CheckedChanged);
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenuStrip = this.contextIcon;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "Screenshot tool";
			this.notifyIcon.Visible = true;
			this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
			// 
			// contextIcon
			// 
			this.contextIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextTake,
            this.contextRegion,
            this.toolStripSeparator1,
            this.mainFormToolStripMenuItem,
            this.logsToolStripMenuItem,
            this.toolStripSeparator2,
            this.menuWebsite,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
			this.contextIcon.Name = "contextIcon";
			this.contextIcon.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextIcon.Size = new System.Drawing.Size(174, 154);
			// 
			// contextTake
			// 
			this.contextTake.Image = ((System.Drawing.Image)(resources.GetObject("contextTake.Image")));
			this.contextTake.Name = "contextTake";
			this.contextTake.Size = new System.Drawing.Size(173, 22);
			this.contextTake.Text = "Take a screenshot";
			this.contextTake.Click += new System.EventHandler(this.contextTake_Click);
			// 
			// contextRegion
			// 
			this.contextRegion.Enabled = false;
			this.contextRegion.Image = ((System.Drawing.Image)(resources.GetObject("contextRegion.Image")));
			this.contextRegion.Name = "contextRegion";
			this.contextRegion.Size = new System.Drawing.Size(173, 22);
			this.contextRegion.Text = "Select region";
			this.contextRegion.Click += new System.EventHandler(this.contextRegion_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
			// 
			// mainFormToolStripMenuItem
			// 
			this.mainFormToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mainFormToolStripMenuItem.Image")));
			this.mainFormToolStripMenuItem.Name = "mainFormToolStripMenuItem";
			this.mainFormToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.mainFormToolStripMenuItem.Text = "Main form";
			this.mainFormToolStripMenuItem.Click += new System.EventHandler(this.mainFormToolStripMenuItem_Click);
			// 
			// logsToolStripMenuItem
			// 
			this.logsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("logsToolStripMenuItem.Image")));
			this.logsToolStripMenuItem.Name = "logsToolStripMenuItem";
			this.logsToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.logsToolStripMenuItem.Text = "Logs";
			this.logsToolStripMenuItem.Click += new System.EventHandler(this.logsToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// menuWebsite
			// 
			this.menuWebsite.Image = ((System.Drawing.Image)(resources.GetObject("menuWebsite.Image")));
			this.menuWebsite.Name = "menuWebsite";
			this.menuWebsite.Size = new System.Drawing.Size(173, 22);
			this.menuWebsite.Text = "Website";
			this.menuWebsite.Click += new System.EventHandler(this.menuWebsite_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(170, 6);
			// 
			// ScreenH
			// 
			this.ScreenH.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.ScreenH.Pressed += new System.EventHandler(this.buttonScreen_Click);
			// 
			// RegionH
			// 
			this.RegionH.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.RegionH.Pressed += new System.EventHandler(this.buttonSelection_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(554, 248);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.butTakeScreen);
			this.Controls.Add(this.butLogs);
			this.Controls.Add(this.groupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Valvivo Screenshot tool v1.4";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.contextIcon.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void butLogs_Click(object sender, System.EventArgs e)
		{
			// Reuses the single log window instead of creating a new one.
			formLogs.Show();
		}

		private void checkHide_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkHide.Checked)
				isHide = true;
			else
				isHide = false;
		}

		private void checkPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkPreview.Checked)
				isView = true;
			else
				isView = false;
		}

		/// <summary>
		/// Wired to the tray icon's double-click; shows the form again after a hide to the tray.
		/// </summary>
		private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Show();
		}

		/// <summary>
		/// The user's close request is cancelled, and the form is hidden to the tray instead.
		/// Other closes, such as a Windows logoff or shutdown, go ahead.
		/// </summary>
		private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			this.Hide();
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Ends the process directly, since the closing handler cancels every close by the user.
			Environment.Exit(0);
		}

		private void logsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Unlike the Logs button, the tray item also raises and focuses the window, since it
			// is often opened while the main form is hidden.
			formLogs.Show();
			formLogs.BringToFront();
			formLogs.Focus();
		}

		private void mainFormToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Show();
			this.BringToFront();
			this.Focus();
		}

		private void contextTake_Click(object sender, System.EventArgs e)
		{
			TakeScreen();
		}

		private void contextRegion_Click(object sender, System.EventArgs e)
		{
			// Same rule as buttonSelection_Click, although this tray item is enabled only in
			// region mode.
			if(!isFull)
			{
				FormSelect formSelect = new FormSelect(this);
				formSelect.Show();
				formSelect.BringToFront();
			}
		}

		private void radioActive_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioActive.Checked)
				isActive = true;
			else
				isActive = false;
		}

		[DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
		private static extern IntPtr GetForegroundWindow();

		/// <summary>
		/// Copies a window's full on-screen area, frame included, because it uses the window DC and
		/// the window rectangle.
		/// </summary>
		public Image CaptureWindow( IntPtr handle ) 
		{
			// get the hDC of the target window
			IntPtr hdcSrc = 
				CodeProject.Win32.User32.GetWindowDC(handle);
			// get the size
			CodeProject.Win32.User32.RECT windowRect 
				= new CodeProject.Win32.User32.RECT();
			// Width and height are taken from the window's screen rectangle; the BitBlt below
			// copies that many pixels from the source DC's origin.
			CodeProject.Win32.User32.GetWindowRect(handle,ref windowRect);
			int width = windowRect.right - windowRect.left;
			int height = windowRect.bottom - windowRect.top;
			// create a device context we can copy to
			IntPtr hdcDest = 
				hotkeytest.Classes.GDI32.CreateCompatibleDC( hdcSrc );
			// create a bitmap we can copy it to
			IntPtr hBitmap = hotkeytest.Classes.GDI32.CreateCompatibleBitmap( hdcSrc,
				width,height);
			// select the bitmap object
			IntPtr hOld = hotkeytest.Classes.GDI32.SelectObject( hdcDest, hBitmap );
			// bitblt over
			hotkeytest.Classes.GDI32.BitBlt( hdcDest, 0,0,width,height, hdcSrc, 0,0,
				hotkeytest.Classes.GDI32.SRCCOPY );
			// restore selection
			hotkeytest.Classes.GDI32.SelectObject( hdcDest, hOld );
			// clean up 
			hotkeytest.Classes.GDI32.DeleteDC(hdcDest);
			// The old bitmap was selected back into hdcDest before DeleteDC, so hBitmap is free of
			// any DC when Image.FromHbitmap reads it below.
			CodeProject.Win32.User32.ReleaseDC(handle,hdcSrc);
			// get a .NET image object for it
			Image img = Image.FromHbitmap( hBitmap );
			// free up the Bitmap object
			hotkeytest.Classes.GDI32.DeleteObject(hBitmap);
			// FromHbitmap builds a separate managed image, which is why the GDI bitmap can be
			// deleted before returning it; the caller disposes the result.
			return img;
		}

		private void menuWebsite_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the address with the shell's default handler; a missing handler or other
				// failure lands in the catch below.
				System.Diagnostics.Process.Start("http://downloads.example");
			}
			catch (Exception ex)
			{
				MessageBox.Show("An error has occured : " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
