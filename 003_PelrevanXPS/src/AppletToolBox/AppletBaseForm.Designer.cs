namespace Pelrevan.XPS.AppletToolBox
{
    partial class AppletBaseForm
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSetUp = new System.Windows.Forms.TabPage();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.listBoxStatus = new System.Windows.Forms.ListBox();
            this.buttonClearListBox = new System.Windows.Forms.Button();
            this.labelStatusBar = new System.Windows.Forms.Label();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageSetUp);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Location = new System.Drawing.Point(12, 6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(458, 360);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageSetUp
            // 
            this.tabPageSetUp.Location = new System.Drawing.Point(4, 22);
            this.tabPageSetUp.Name = "tabPageSetUp";
            this.tabPageSetUp.Size = new System.Drawing.Size(450, 334);
            this.tabPageSetUp.TabIndex = 0;
            this.tabPageSetUp.Text = "Set Up";
            this.tabPageSetUp.UseVisualStyleBackColor = true;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Location = new System.Drawing.Point(4, 22);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Size = new System.Drawing.Size(450, 334);
            this.tabPageAbout.TabIndex = 1;
            this.tabPageAbout.Text = "About";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // listBoxStatus
            // 
            this.listBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxStatus.FormattingEnabled = true;
            this.listBoxStatus.HorizontalScrollbar = true;
            this.listBoxStatus.Location = new System.Drawing.Point(12, 372);
            this.listBoxStatus.Name = "listBoxStatus";
            this.listBoxStatus.Size = new System.Drawing.Size(428, 82);
            this.listBoxStatus.TabIndex = 1;
            // 
            // buttonClearListBox
            // 
            this.buttonClearListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClearListBox.Location = new System.Drawing.Point(446, 372);
            this.buttonClearListBox.Name = "buttonClearListBox";
            this.buttonClearListBox.Size = new System.Drawing.Size(24, 82);
            this.buttonClearListBox.TabIndex = 2;
            this.buttonClearListBox.Text = "C\r\nL\r\nE\r\nA\r\nR";
            this.buttonClearListBox.UseVisualStyleBackColor = true;
            this.buttonClearListBox.Click += new System.EventHandler(this.buttonClearListBox_Click);
            // 
            // labelStatusBar
            // 
            this.labelStatusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatusBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatusBar.Location = new System.Drawing.Point(12, 462);
            this.labelStatusBar.Name = "labelStatusBar";
            this.labelStatusBar.Size = new System.Drawing.Size(458, 18);
            this.labelStatusBar.TabIndex = 3;
            this.labelStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AppletBaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 486);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.listBoxStatus);
            this.Controls.Add(this.buttonClearListBox);
            this.Controls.Add(this.labelStatusBar);
            this.Name = "AppletBaseForm";
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.TabControl tabControl;
        protected System.Windows.Forms.TabPage tabPageSetUp;
        protected System.Windows.Forms.TabPage tabPageAbout;
        protected System.Windows.Forms.ListBox listBoxStatus;
        protected System.Windows.Forms.Button buttonClearListBox;
        protected System.Windows.Forms.Label labelStatusBar;
    }
}
