namespace Pelrevan.XPS.AppletToolBox.Controls
{
    partial class TargetMotionControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxTMotion1 = new System.Windows.Forms.TextBox();
            this.labelTarget1 = new System.Windows.Forms.Label();
            this.buttonTIncrement = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxTMotion1
            // 
            this.textBoxTMotion1.Location = new System.Drawing.Point(23, 2);
            this.textBoxTMotion1.Name = "textBoxTMotion1";
            this.textBoxTMotion1.Size = new System.Drawing.Size(45, 20);
            this.textBoxTMotion1.TabIndex = 14;
            this.textBoxTMotion1.TextChanged += new System.EventHandler(this.textBoxTMotion1_TextChanged);
            this.textBoxTMotion1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTMotion1_KeyPress);
            // 
            // labelTarget1
            // 
            this.labelTarget1.AutoSize = true;
            this.labelTarget1.Location = new System.Drawing.Point(1, 5);
            this.labelTarget1.Name = "labelTarget1";
            this.labelTarget1.Size = new System.Drawing.Size(20, 13);
            this.labelTarget1.TabIndex = 13;
            this.labelTarget1.Text = "#1";
            // 
            // buttonTIncrement
            // 
            this.buttonTIncrement.Enabled = false;
            this.buttonTIncrement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTIncrement.Location = new System.Drawing.Point(23, 28);
            this.buttonTIncrement.Name = "buttonTIncrement";
            this.buttonTIncrement.Size = new System.Drawing.Size(45, 23);
            this.buttonTIncrement.TabIndex = 15;
            this.buttonTIncrement.Text = "Go to";
            this.buttonTIncrement.UseVisualStyleBackColor = true;
            this.buttonTIncrement.Click += new System.EventHandler(this.buttonTIncrement_Click);
            // 
            // TargetMotionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxTMotion1);
            this.Controls.Add(this.labelTarget1);
            this.Controls.Add(this.buttonTIncrement);
            this.Name = "TargetMotionControl";
            this.Size = new System.Drawing.Size(69, 52);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxTMotion1;
        private System.Windows.Forms.Label labelTarget1;
        private System.Windows.Forms.Button buttonTIncrement;
    }
}
