namespace Pelrevan.HXP
{
   partial class HXPApplet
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

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
         this.webBrowserHXP = new System.Windows.Forms.WebBrowser();
         this.tabControl = new System.Windows.Forms.TabControl();
         this.tabPageBrowser = new System.Windows.Forms.TabPage();
         this.tabPageAbout = new System.Windows.Forms.TabPage();
         this.listViewAbout = new System.Windows.Forms.ListView();
         this.columnHeaderProperty = new System.Windows.Forms.ColumnHeader();
         this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
         this.textBoxAboutHeader = new System.Windows.Forms.TextBox();
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
         this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
         this.tabControl.SuspendLayout();
         this.tabPageBrowser.SuspendLayout();
         this.tabPageAbout.SuspendLayout();
         this.toolStrip.SuspendLayout();
         this.SuspendLayout();
         // 
         // webBrowserHXP
         // 
         this.webBrowserHXP.Dock = System.Windows.Forms.DockStyle.Fill;
         this.webBrowserHXP.Location = new System.Drawing.Point(3, 3);
         this.webBrowserHXP.MinimumSize = new System.Drawing.Size(20, 20);
         this.webBrowserHXP.Name = "webBrowserHXP";
         this.webBrowserHXP.Size = new System.Drawing.Size(709, 480);
         this.webBrowserHXP.TabIndex = 0;
         this.webBrowserHXP.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowserHXP_Navigated);
         // 
         // toolStrip
         // 
         this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripTextBox1});
         this.toolStrip.Location = new System.Drawing.Point(3, 3);
         this.toolStrip.Name = "toolStrip";
         this.toolStrip.Size = new System.Drawing.Size(709, 25);
         this.toolStrip.TabIndex = 1;
         // 
         // toolStripButton1
         // 
         this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
         this.toolStripButton1.Name = "toolStripButton1";
         this.toolStripButton1.Size = new System.Drawing.Size(50, 22);
         this.toolStripButton1.Text = "Refresh";
         this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
         // 
         // toolStripTextBox1
         // 
         this.toolStripTextBox1.Name = "toolStripTextBox1";
         this.toolStripTextBox1.Size = new System.Drawing.Size(300, 25);
         this.toolStripTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBox1_KeyDown);
         // 
         // tabControl
         // 
         this.tabControl.Controls.Add(this.tabPageBrowser);
         this.tabControl.Controls.Add(this.tabPageAbout);
         this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tabControl.Location = new System.Drawing.Point(0, 0);
         this.tabControl.Name = "tabControl";
         this.tabControl.SelectedIndex = 0;
         this.tabControl.Size = new System.Drawing.Size(723, 512);
         this.tabControl.TabIndex = 6;
         // 
         // tabPageBrowser
         // 
         this.tabPageBrowser.BackColor = System.Drawing.Color.Transparent;
         this.tabPageBrowser.Controls.Add(this.webBrowserHXP);
         this.tabPageBrowser.Controls.Add(this.toolStrip);
         this.tabPageBrowser.Location = new System.Drawing.Point(4, 22);
         this.tabPageBrowser.Name = "tabPageBrowser";
         this.tabPageBrowser.Padding = new System.Windows.Forms.Padding(3);
         this.tabPageBrowser.Size = new System.Drawing.Size(715, 486);
         this.tabPageBrowser.TabIndex = 0;
         this.tabPageBrowser.Text = "Main";
         this.tabPageBrowser.UseVisualStyleBackColor = true;
         // 
         // tabPageAbout
         // 
         this.tabPageAbout.BackColor = System.Drawing.Color.Transparent;
         this.tabPageAbout.Controls.Add(this.listViewAbout);
         this.tabPageAbout.Controls.Add(this.textBoxAboutHeader);
         this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
         this.tabPageAbout.Name = "tabPageAbout";
         this.tabPageAbout.Size = new System.Drawing.Size(715, 486);
         this.tabPageAbout.TabIndex = 3;
         this.tabPageAbout.Text = "About";
         this.tabPageAbout.UseVisualStyleBackColor = true;
         // 
         // listViewAbout
         // 
         this.listViewAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.listViewAbout.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderProperty,
            this.columnHeaderValue});
         this.listViewAbout.Location = new System.Drawing.Point(2, 72);
         this.listViewAbout.Name = "listViewAbout";
         this.listViewAbout.Size = new System.Drawing.Size(707, 412);
         this.listViewAbout.TabIndex = 5;
         this.listViewAbout.UseCompatibleStateImageBehavior = false;
         this.listViewAbout.View = System.Windows.Forms.View.Details;
         // 
         // columnHeaderProperty
         // 
         this.columnHeaderProperty.Text = "Property";
         this.columnHeaderProperty.Width = 170;
         // 
         // columnHeaderValue
         // 
         this.columnHeaderValue.Text = "Value";
         this.columnHeaderValue.Width = 231;
         // 
         // textBoxAboutHeader
         // 
         this.textBoxAboutHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.textBoxAboutHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.textBoxAboutHeader.Location = new System.Drawing.Point(2, 3);
         this.textBoxAboutHeader.Multiline = true;
         this.textBoxAboutHeader.Name = "textBoxAboutHeader";
         this.textBoxAboutHeader.ReadOnly = true;
         this.textBoxAboutHeader.Size = new System.Drawing.Size(707, 63);
         this.textBoxAboutHeader.TabIndex = 0;
         // 
         // HXPApplet
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size(723, 512);
         this.Controls.Add(this.tabControl);
         this.Name = "HXPApplet";
         this.Text = "Form1";
         this.Load += new System.EventHandler(this.HXPApplet_Load);
         this.tabControl.ResumeLayout(false);
         this.tabPageBrowser.ResumeLayout(false);
         this.tabPageBrowser.PerformLayout();
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         this.tabPageAbout.ResumeLayout(false);
         this.tabPageAbout.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.WebBrowser webBrowserHXP;
      protected System.Windows.Forms.TabControl tabControl;
      protected System.Windows.Forms.TabPage tabPageBrowser;
      protected System.Windows.Forms.TabPage tabPageAbout;
      protected System.Windows.Forms.ListView listViewAbout;
      protected System.Windows.Forms.ColumnHeader columnHeaderProperty;
      protected System.Windows.Forms.ColumnHeader columnHeaderValue;
      protected System.Windows.Forms.TextBox textBoxAboutHeader;
      protected System.Windows.Forms.ToolStrip toolStrip;
      protected System.Windows.Forms.ToolStripButton toolStripButton1;
      protected System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
   }
}
