namespace Morphing
{
    partial class Form1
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addOutlinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useOnlyRectangleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.morphingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.warpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.morphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxInterpolate = new System.Windows.Forms.CheckBox();
            this.labelTWarp = new System.Windows.Forms.Label();
            this.numericUpDownTWarp = new System.Windows.Forms.NumericUpDown();
            this.labelTMorph = new System.Windows.Forms.Label();
            this.numericUpDownTMorph = new System.Windows.Forms.NumericUpDown();
            this.labelImages = new System.Windows.Forms.Label();
            this.numericUpDownImages = new System.Windows.Forms.NumericUpDown();
            this.panelA = new System.Windows.Forms.Panel();
            this.panelB = new System.Windows.Forms.Panel();
            this.panelOut = new System.Windows.Forms.Panel();
            this.openFileDialogA = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogB = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogLines = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogLines = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialogImages = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTWarp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTMorph)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImages)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.morphingToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1236, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openImagesToolStripMenuItem,
            this.loadLinesToolStripMenuItem,
            this.saveLinesToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.makeImagesToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openImagesToolStripMenuItem
            // 
            this.openImagesToolStripMenuItem.Name = "openImagesToolStripMenuItem";
            this.openImagesToolStripMenuItem.Text = "&Open images...";
            this.openImagesToolStripMenuItem.Click += new System.EventHandler(this.openImagesToolStripMenuItem_Click);
            // 
            // loadLinesToolStripMenuItem
            // 
            this.loadLinesToolStripMenuItem.Name = "loadLinesToolStripMenuItem";
            this.loadLinesToolStripMenuItem.Text = "&Load lines...";
            this.loadLinesToolStripMenuItem.Click += new System.EventHandler(this.loadLinesToolStripMenuItem_Click);
            // 
            // saveLinesToolStripMenuItem
            // 
            this.saveLinesToolStripMenuItem.Name = "saveLinesToolStripMenuItem";
            this.saveLinesToolStripMenuItem.Text = "&Save lines...";
            this.saveLinesToolStripMenuItem.Click += new System.EventHandler(this.saveLinesToolStripMenuItem_Click);
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Text = "Save &image...";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // makeImagesToolStripMenuItem
            // 
            this.makeImagesToolStripMenuItem.Name = "makeImagesToolStripMenuItem";
            this.makeImagesToolStripMenuItem.Text = "&Make images...";
            this.makeImagesToolStripMenuItem.Click += new System.EventHandler(this.makeImagesToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addOutlinesToolStripMenuItem,
            this.useOnlyRectangleToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // addOutlinesToolStripMenuItem
            // 
            this.addOutlinesToolStripMenuItem.Name = "addOutlinesToolStripMenuItem";
            this.addOutlinesToolStripMenuItem.Text = "Add &outlines";
            this.addOutlinesToolStripMenuItem.Click += new System.EventHandler(this.addOutlinesToolStripMenuItem_Click);
            // 
            // useOnlyRectangleToolStripMenuItem
            // 
            this.useOnlyRectangleToolStripMenuItem.CheckOnClick = true;
            this.useOnlyRectangleToolStripMenuItem.Name = "useOnlyRectangleToolStripMenuItem";
            this.useOnlyRectangleToolStripMenuItem.Text = "Use only &rectangle";
            this.useOnlyRectangleToolStripMenuItem.CheckedChanged += new System.EventHandler(this.useOnlyRectangleToolStripMenuItem_CheckedChanged);
            // 
            // morphingToolStripMenuItem
            // 
            this.morphingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.warpToolStripMenuItem,
            this.morphToolStripMenuItem});
            this.morphingToolStripMenuItem.Name = "morphingToolStripMenuItem";
            this.morphingToolStripMenuItem.Text = "&Morphing";
            // 
            // warpToolStripMenuItem
            // 
            this.warpToolStripMenuItem.Name = "warpToolStripMenuItem";
            this.warpToolStripMenuItem.Text = "&Warp";
            this.warpToolStripMenuItem.Click += new System.EventHandler(this.warpToolStripMenuItem_Click);
            // 
            // morphToolStripMenuItem
            // 
            this.morphToolStripMenuItem.Name = "morphToolStripMenuItem";
            this.morphToolStripMenuItem.Text = "M&orph";
            this.morphToolStripMenuItem.Click += new System.EventHandler(this.morphToolStripMenuItem_Click);
            // 
            // checkBoxInterpolate
            // 
            this.checkBoxInterpolate.AutoSize = true;
            this.checkBoxInterpolate.Location = new System.Drawing.Point(12, 31);
            this.checkBoxInterpolate.Name = "checkBoxInterpolate";
            this.checkBoxInterpolate.TabIndex = 1;
            this.checkBoxInterpolate.Text = "Interpolate";
            // 
            // labelTWarp
            // 
            this.labelTWarp.AutoSize = true;
            this.labelTWarp.Location = new System.Drawing.Point(120, 33);
            this.labelTWarp.Name = "labelTWarp";
            this.labelTWarp.Text = "tWarp";
            // 
            // numericUpDownTWarp
            // 
            this.numericUpDownTWarp.DecimalPlaces = 2;
            this.numericUpDownTWarp.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericUpDownTWarp.Location = new System.Drawing.Point(170, 31);
            this.numericUpDownTWarp.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownTWarp.Name = "numericUpDownTWarp";
            this.numericUpDownTWarp.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownTWarp.TabIndex = 2;
            this.numericUpDownTWarp.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            // 
            // labelTMorph
            // 
            this.labelTMorph.AutoSize = true;
            this.labelTMorph.Location = new System.Drawing.Point(250, 33);
            this.labelTMorph.Name = "labelTMorph";
            this.labelTMorph.Text = "tMorph";
            // 
            // numericUpDownTMorph
            // 
            this.numericUpDownTMorph.DecimalPlaces = 2;
            this.numericUpDownTMorph.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericUpDownTMorph.Location = new System.Drawing.Point(305, 31);
            this.numericUpDownTMorph.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownTMorph.Name = "numericUpDownTMorph";
            this.numericUpDownTMorph.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownTMorph.TabIndex = 3;
            this.numericUpDownTMorph.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            // 
            // labelImages
            // 
            this.labelImages.AutoSize = true;
            this.labelImages.Location = new System.Drawing.Point(385, 33);
            this.labelImages.Name = "labelImages";
            this.labelImages.Text = "Images";
            // 
            // numericUpDownImages
            // 
            this.numericUpDownImages.Location = new System.Drawing.Point(440, 31);
            this.numericUpDownImages.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownImages.Name = "numericUpDownImages";
            this.numericUpDownImages.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownImages.TabIndex = 4;
            this.numericUpDownImages.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // panelA
            // 
            this.panelA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelA.Location = new System.Drawing.Point(12, 60);
            this.panelA.Name = "panelA";
            this.panelA.Size = new System.Drawing.Size(400, 400);
            this.panelA.TabIndex = 5;
            // 
            // panelB
            // 
            this.panelB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelB.Location = new System.Drawing.Point(418, 60);
            this.panelB.Name = "panelB";
            this.panelB.Size = new System.Drawing.Size(400, 400);
            this.panelB.TabIndex = 6;
            // 
            // panelOut
            // 
            this.panelOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelOut.Location = new System.Drawing.Point(824, 60);
            this.panelOut.Name = "panelOut";
            this.panelOut.Size = new System.Drawing.Size(400, 400);
            this.panelOut.TabIndex = 7;
            // 
            // openFileDialogA
            // 
            this.openFileDialogA.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif|All files|*.*";
            this.openFileDialogA.Title = "Image A";
            // 
            // openFileDialogB
            // 
            this.openFileDialogB.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif|All files|*.*";
            this.openFileDialogB.Title = "Image B";
            // 
            // openFileDialogLines
            // 
            this.openFileDialogLines.Title = "Load lines";
            // 
            // saveFileDialogLines
            // 
            this.saveFileDialogLines.Title = "Save lines";
            // 
            // saveFileDialogImage
            // 
            this.saveFileDialogImage.DefaultExt = "jpg";
            this.saveFileDialogImage.Filter = "JPEG|*.jpg";
            this.saveFileDialogImage.Title = "Save image";
            // 
            // saveFileDialogImages
            // 
            this.saveFileDialogImages.DefaultExt = "jpg";
            this.saveFileDialogImages.Filter = "JPEG|*.jpg";
            this.saveFileDialogImages.Title = "Make images";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(1236, 472);
            this.Controls.Add(this.panelOut);
            this.Controls.Add(this.panelB);
            this.Controls.Add(this.panelA);
            this.Controls.Add(this.numericUpDownImages);
            this.Controls.Add(this.labelImages);
            this.Controls.Add(this.numericUpDownTMorph);
            this.Controls.Add(this.labelTMorph);
            this.Controls.Add(this.numericUpDownTWarp);
            this.Controls.Add(this.labelTWarp);
            this.Controls.Add(this.checkBoxInterpolate);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Morphing";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTWarp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTMorph)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openImagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadLinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveLinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeImagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addOutlinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem useOnlyRectangleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem morphingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem warpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem morphToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxInterpolate;
        private System.Windows.Forms.Label labelTWarp;
        private System.Windows.Forms.NumericUpDown numericUpDownTWarp;
        private System.Windows.Forms.Label labelTMorph;
        private System.Windows.Forms.NumericUpDown numericUpDownTMorph;
        private System.Windows.Forms.Label labelImages;
        private System.Windows.Forms.NumericUpDown numericUpDownImages;
        private System.Windows.Forms.Panel panelA;
        private System.Windows.Forms.Panel panelB;
        private System.Windows.Forms.Panel panelOut;
        private System.Windows.Forms.OpenFileDialog openFileDialogA;
        private System.Windows.Forms.OpenFileDialog openFileDialogB;
        private System.Windows.Forms.OpenFileDialog openFileDialogLines;
        private System.Windows.Forms.SaveFileDialog saveFileDialogLines;
        private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
        private System.Windows.Forms.SaveFileDialog saveFileDialogImages;
    }
}
