namespace ExcelAddIn2
{
    partial class Form2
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnEvaluation = new System.Windows.Forms.Button();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btndeactivate = new System.Windows.Forms.Button();
            this.btnOffNet = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.license_status = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnProxy = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ExcelAddIn2.Properties.Resources.cropped_dimenpro;
            this.pictureBox1.Location = new System.Drawing.Point(0, -1);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(617, 111);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // btnEvaluation
            // 
            this.btnEvaluation.Location = new System.Drawing.Point(4, 4);
            this.btnEvaluation.Margin = new System.Windows.Forms.Padding(4);
            this.btnEvaluation.Name = "btnEvaluation";
            this.btnEvaluation.Size = new System.Drawing.Size(100, 50);
            this.btnEvaluation.TabIndex = 11;
            this.btnEvaluation.Text = global::ExcelAddIn2.Language.strings.Form2_Trial15Days;
            this.btnEvaluation.UseVisualStyleBackColor = true;
            this.btnEvaluation.Click += new System.EventHandler(this.button4_Click);
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(4, 62);
            this.btnActivate.Margin = new System.Windows.Forms.Padding(4);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(100, 50);
            this.btnActivate.TabIndex = 13;
            this.btnActivate.Text = global::ExcelAddIn2.Language.strings.Form2_Active;
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btndeactivate
            // 
            this.btndeactivate.Location = new System.Drawing.Point(4, 178);
            this.btndeactivate.Margin = new System.Windows.Forms.Padding(4);
            this.btndeactivate.Name = "btndeactivate";
            this.btndeactivate.Size = new System.Drawing.Size(100, 50);
            this.btndeactivate.TabIndex = 14;
            this.btndeactivate.Text = global::ExcelAddIn2.Language.strings.Form2_DeActive;
            this.btndeactivate.UseVisualStyleBackColor = true;
            this.btndeactivate.Click += new System.EventHandler(this.btndeactivate_Click);
            // 
            // btnOffNet
            // 
            this.btnOffNet.Location = new System.Drawing.Point(4, 120);
            this.btnOffNet.Margin = new System.Windows.Forms.Padding(4);
            this.btnOffNet.Name = "btnOffNet";
            this.btnOffNet.Size = new System.Drawing.Size(100, 50);
            this.btnOffNet.TabIndex = 15;
            this.btnOffNet.Text = global::ExcelAddIn2.Language.strings.Form2_OfflineActive;
            this.btnOffNet.UseVisualStyleBackColor = true;
            this.btnOffNet.Click += new System.EventHandler(this.btnOffNet_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.license_status);
            this.groupBox1.Location = new System.Drawing.Point(14, 120);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(15, 10, 15, 10);
            this.groupBox1.Size = new System.Drawing.Size(400, 220);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "License Status";
            // 
            // license_status
            // 
            this.license_status.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.license_status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.license_status.Location = new System.Drawing.Point(15, 30);
            this.license_status.Margin = new System.Windows.Forms.Padding(15, 5, 5, 5);
            this.license_status.Multiline = true;
            this.license_status.Name = "license_status";
            this.license_status.ReadOnly = true;
            this.license_status.Size = new System.Drawing.Size(370, 180);
            this.license_status.TabIndex = 13;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(14, 375);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(310, 20);
            this.linkLabel1.TabIndex = 17;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "https://www.activation.tools/licensemanager/";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 355);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 20);
            this.label1.TabIndex = 18;
            this.label1.Text = "License Manager :";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.btnEvaluation);
            this.flowLayoutPanel1.Controls.Add(this.btnActivate);
            this.flowLayoutPanel1.Controls.Add(this.btnOffNet);
            this.flowLayoutPanel1.Controls.Add(this.btndeactivate);
            this.flowLayoutPanel1.Controls.Add(this.btnProxy);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(450, 119);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(108, 290);
            this.flowLayoutPanel1.TabIndex = 19;
            // 
            // btnProxy
            // 
            this.btnProxy.Location = new System.Drawing.Point(4, 236);
            this.btnProxy.Margin = new System.Windows.Forms.Padding(4);
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.Size = new System.Drawing.Size(100, 50);
            this.btnProxy.TabIndex = 16;
            this.btnProxy.Text = "Proxy Setting";
            this.btnProxy.UseVisualStyleBackColor = true;
            this.btnProxy.Click += new System.EventHandler(this.btnProxy_Click);
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(582, 433);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "Form2";
            this.Text = "License Information";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
            this.Load += new System.EventHandler(this.Form2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnEvaluation;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Button btndeactivate;
        private System.Windows.Forms.Button btnOffNet;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox license_status;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnProxy;
    }
}
