namespace Pelrevan.XPS.AppletToolBox
{
    partial class JoystickControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelPositionJoystick = new System.Windows.Forms.Panel();
            this.labelMinV = new System.Windows.Forms.Label();
            this.progressBarSensibility = new System.Windows.Forms.ProgressBar();
            this.labelSensibility = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelMaxV = new System.Windows.Forms.Label();
            this.labelMinU = new System.Windows.Forms.Label();
            this.labelMaxU = new System.Windows.Forms.Label();
            this.toolTipSensibility = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // panelPositionJoystick
            // 
            this.panelPositionJoystick.BackColor = System.Drawing.Color.LightSlateGray;
            this.panelPositionJoystick.Location = new System.Drawing.Point(73, 18);
            this.panelPositionJoystick.Name = "panelPositionJoystick";
            this.panelPositionJoystick.Size = new System.Drawing.Size(270, 270);
            this.panelPositionJoystick.TabIndex = 27;
            this.panelPositionJoystick.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPositionJoystick_Paint);
            this.panelPositionJoystick.MouseEnter += new System.EventHandler(this.panelPositionJoystick_MouseEnter);
            this.panelPositionJoystick.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPositionJoystick_MouseMove);
            this.panelPositionJoystick.Resize += new System.EventHandler(this.panelPositionJoystick_Resize);
            // 
            // labelMinV
            // 
            this.labelMinV.AutoSize = true;
            this.labelMinV.Location = new System.Drawing.Point(70, 291);
            this.labelMinV.Name = "labelMinV";
            this.labelMinV.Size = new System.Drawing.Size(50, 13);
            this.labelMinV.TabIndex = 32;
            this.labelMinV.Text = "min jog V";
            this.labelMinV.Visible = false;
            // 
            // progressBarSensibility
            // 
            this.progressBarSensibility.Location = new System.Drawing.Point(73, 3);
            this.progressBarSensibility.Name = "progressBarSensibility";
            this.progressBarSensibility.Size = new System.Drawing.Size(65, 13);
            this.progressBarSensibility.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarSensibility.TabIndex = 34;
            this.progressBarSensibility.Visible = false;
            // 
            // labelSensibility
            // 
            this.labelSensibility.AutoSize = true;
            this.labelSensibility.Location = new System.Drawing.Point(18, 3);
            this.labelSensibility.Name = "labelSensibility";
            this.labelSensibility.Size = new System.Drawing.Size(53, 13);
            this.labelSensibility.TabIndex = 35;
            this.labelSensibility.Text = "Sensibility";
            this.labelSensibility.Visible = false;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(144, 3);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(50, 13);
            this.labelMessage.TabIndex = 36;
            this.labelMessage.Text = "Message";
            // 
            // labelMaxV
            // 
            this.labelMaxV.AutoSize = true;
            this.labelMaxV.Location = new System.Drawing.Point(305, 291);
            this.labelMaxV.Name = "labelMaxV";
            this.labelMaxV.Size = new System.Drawing.Size(53, 13);
            this.labelMaxV.TabIndex = 32;
            this.labelMaxV.Text = "max jog V";
            this.labelMaxV.Visible = false;
            // 
            // labelMinU
            // 
            this.labelMinU.AutoSize = true;
            this.labelMinU.Location = new System.Drawing.Point(18, 275);
            this.labelMinU.Name = "labelMinU";
            this.labelMinU.Size = new System.Drawing.Size(55, 13);
            this.labelMinU.TabIndex = 32;
            this.labelMinU.Text = "Min Jog U";
            this.labelMinU.Visible = false;
            // 
            // labelMaxU
            // 
            this.labelMaxU.AutoSize = true;
            this.labelMaxU.Location = new System.Drawing.Point(18, 21);
            this.labelMaxU.Name = "labelMaxU";
            this.labelMaxU.Size = new System.Drawing.Size(53, 13);
            this.labelMaxU.TabIndex = 32;
            this.labelMaxU.Text = "max jog V";
            this.labelMaxU.Visible = false;
            // 
            // JoystickControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelSensibility);
            this.Controls.Add(this.progressBarSensibility);
            this.Controls.Add(this.labelMaxU);
            this.Controls.Add(this.labelMaxV);
            this.Controls.Add(this.labelMinU);
            this.Controls.Add(this.labelMinV);
            this.Controls.Add(this.panelPositionJoystick);
            this.Name = "JoystickControl";
            this.Size = new System.Drawing.Size(349, 311);
            this.Load += new System.EventHandler(this.JoystickControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelPositionJoystick;
        private System.Windows.Forms.Label labelMinV;
        private System.Windows.Forms.ProgressBar progressBarSensibility;
        private System.Windows.Forms.Label labelSensibility;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelMaxV;
        private System.Windows.Forms.Label labelMinU;
        private System.Windows.Forms.Label labelMaxU;
        private System.Windows.Forms.ToolTip toolTipSensibility;
    }
}
