/*
 * The main window: panels for image A, image B and the output joined to one Editor, and a menu
 * that hands the user's choices to the Editor's public calls. A cancelled dialog does nothing; a
 * file that cannot be read or written is reported in a message box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Morphing
{
    public partial class Form1 : Form
    {
        private Editor editor;

        public Form1()
        {
            InitializeComponent();
            editor = new Editor(panelA, panelB, panelOut, this);
        }

        private void openImagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialogA.ShowDialog(this) != DialogResult.OK) return;
            if (openFileDialogB.ShowDialog(this) != DialogResult.OK) return;
            try { editor.SetBitmaps(new Bitmap(openFileDialogA.FileName), new Bitmap(openFileDialogB.FileName)); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
        }

        private void addOutlinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editor.AddOutlines();
        }

        private void useOnlyRectangleToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            editor.UseOnlyRectangle = useOnlyRectangleToolStripMenuItem.Checked;
        }

        private void warpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap bitmap = editor.Warp(checkBoxInterpolate.Checked);
            Form window = new Form();
            window.Text = "Warp";
            window.ClientSize = bitmap.Size;
            window.BackgroundImage = bitmap;
            window.BackgroundImageLayout = ImageLayout.None;
            window.Show(this);
        }

        private void morphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editor.Morph(checkBoxInterpolate.Checked, (double)numericUpDownTWarp.Value, (double)numericUpDownTMorph.Value);
        }

        private void makeImagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialogImages.ShowDialog(this) != DialogResult.OK) return;
            string fileName = saveFileDialogImages.FileName;
            string fileMask = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            try { editor.MorphMakeImages(checkBoxInterpolate.Checked, fileMask, (int)numericUpDownImages.Value); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
        }

        private void saveLinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialogLines.ShowDialog(this) != DialogResult.OK) return;
            try { editor.SaveLines(saveFileDialogLines.FileName); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
        }

        private void loadLinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialogLines.ShowDialog(this) != DialogResult.OK) return;
            try { editor.LoadLines(openFileDialogLines.FileName); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialogImage.ShowDialog(this) != DialogResult.OK) return;
            try { editor.SaveImage(saveFileDialogImage.FileName); }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); }
        }
    }
}
