namespace UsgControl_602C
{
    partial class UsgControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsgControl));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.labPort = new System.Windows.Forms.ToolStripLabel();
            this.ComboBox_Port = new System.Windows.Forms.ToolStripComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numeric_Frquency = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numeric_Power = new System.Windows.Forms.NumericUpDown();
            this.checkBox_ExRef = new System.Windows.Forms.CheckBox();
            this.checkBox_Output = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_Frquency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_Power)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labPort,
            this.ComboBox_Port});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(304, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 144);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(304, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // labStatus
            // 
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(12, 17);
            this.labStatus.Text = "*";
            // 
            // labPort
            // 
            this.labPort.Name = "labPort";
            this.labPort.Size = new System.Drawing.Size(29, 22);
            this.labPort.Text = "Port";
            // 
            // ComboBox_Port
            // 
            this.ComboBox_Port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBox_Port.Name = "ComboBox_Port";
            this.ComboBox_Port.Size = new System.Drawing.Size(80, 25);
            this.ComboBox_Port.SelectedIndexChanged += new System.EventHandler(this.ComboBox_Port_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Freq";
            // 
            // numeric_Frquency
            // 
            this.numeric_Frquency.Increment = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numeric_Frquency.Location = new System.Drawing.Point(53, 40);
            this.numeric_Frquency.Maximum = new decimal(new int[] {
            1705032704,
            1,
            0,
            0});
            this.numeric_Frquency.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numeric_Frquency.Name = "numeric_Frquency";
            this.numeric_Frquency.Size = new System.Drawing.Size(120, 23);
            this.numeric_Frquency.TabIndex = 3;
            this.numeric_Frquency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Frquency.ThousandsSeparator = true;
            this.numeric_Frquency.Value = new decimal(new int[] {
            1705032704,
            1,
            0,
            0});
            this.numeric_Frquency.ValueChanged += new System.EventHandler(this.numeric_Frquency_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Power";
            // 
            // numeric_Power
            // 
            this.numeric_Power.DecimalPlaces = 2;
            this.numeric_Power.Location = new System.Drawing.Point(83, 86);
            this.numeric_Power.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numeric_Power.Minimum = new decimal(new int[] {
            70,
            0,
            0,
            -2147483648});
            this.numeric_Power.Name = "numeric_Power";
            this.numeric_Power.Size = new System.Drawing.Size(90, 23);
            this.numeric_Power.TabIndex = 5;
            this.numeric_Power.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numeric_Power.Value = new decimal(new int[] {
            50,
            0,
            0,
            -2147483648});
            this.numeric_Power.ValueChanged += new System.EventHandler(this.numeric_Power_ValueChanged);
            // 
            // checkBox_ExRef
            // 
            this.checkBox_ExRef.AutoSize = true;
            this.checkBox_ExRef.Location = new System.Drawing.Point(201, 41);
            this.checkBox_ExRef.Name = "checkBox_ExRef";
            this.checkBox_ExRef.Size = new System.Drawing.Size(70, 20);
            this.checkBox_ExRef.TabIndex = 6;
            this.checkBox_ExRef.Text = "Ext REF";
            this.checkBox_ExRef.UseVisualStyleBackColor = true;
            this.checkBox_ExRef.CheckedChanged += new System.EventHandler(this.checkBox_ExRef_CheckedChanged);
            // 
            // checkBox_Output
            // 
            this.checkBox_Output.AutoSize = true;
            this.checkBox_Output.Location = new System.Drawing.Point(201, 87);
            this.checkBox_Output.Name = "checkBox_Output";
            this.checkBox_Output.Size = new System.Drawing.Size(65, 20);
            this.checkBox_Output.TabIndex = 7;
            this.checkBox_Output.Text = "Output";
            this.checkBox_Output.UseVisualStyleBackColor = true;
            this.checkBox_Output.CheckedChanged += new System.EventHandler(this.checkBox_Output_CheckedChanged);
            // 
            // UsgControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(304, 166);
            this.Controls.Add(this.checkBox_Output);
            this.Controls.Add(this.checkBox_ExRef);
            this.Controls.Add(this.numeric_Power);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numeric_Frquency);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UsgControl";
            this.Text = "USG CONTROL [USG602C]";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_Frquency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_Power)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel labPort;
        private System.Windows.Forms.ToolStripComboBox ComboBox_Port;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numeric_Frquency;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numeric_Power;
        private System.Windows.Forms.CheckBox checkBox_ExRef;
        private System.Windows.Forms.CheckBox checkBox_Output;
    }
}
