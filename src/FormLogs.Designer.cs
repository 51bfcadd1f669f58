namespace hotkeytest
{
    partial class FormLogs
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listLogs;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listLogs = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listLogs
            // 
            this.listLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listLogs.FormattingEnabled = true;
            this.listLogs.HorizontalScrollbar = true;
            this.listLogs.Location = new System.Drawing.Point(0, 0);
            this.listLogs.Name = "listLogs";
            this.listLogs.Size = new System.Drawing.Size(464, 211);
            this.listLogs.TabIndex = 0;
            // 
            // FormLogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 211);
            this.Controls.Add(this.listLogs);
            this.Name = "FormLogs";
            this.ShowIcon = false;
            this.Text = "Logs";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLogs_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
