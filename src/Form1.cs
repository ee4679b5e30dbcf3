/*
 * Main window holding one zoomed picture. File > Open loads a chosen file into it, and each
 * Effects item replaces it with that effect applied with no factor given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace edycjaObrazow
{
    // the main window: File > Open and an Effects menu of every Effect
    class Form1 : Form
    {
        PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public Form1()
        {
            Text = "edycjaObrazow - SSE2 " + (myBMP.SSE2id() != 0 ? "supported" : "not supported");
            ToolStripMenuItem file = new ToolStripMenuItem("File"), effects = new ToolStripMenuItem("Effects");
            file.DropDownItems.Add("Open...", null, Open);
            // Each iteration gets its own ef, so every menu item applies its own effect. Effects
            // stack because the current image is always the input.
            foreach (Effect ef in Enum.GetValues(typeof(Effect)))
                effects.DropDownItems.Add(ef.ToString(), null, (s, e) =>
                {
                    // With no image loaded, the click does nothing.
                    if (picture.Image != null)
                        picture.Image = myBMP.ApplyEffect(picture.Image, ef);
                });
            MainMenuStrip = new MenuStrip();
            MainMenuStrip.Items.AddRange(new ToolStripItem[] { file, effects });
            Controls.AddRange(new Control[] { picture, MainMenuStrip });
        }

        void Open(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current picture as it is.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Images|*.bmp;*.jpg;*.jpeg;*.png;*.gif" })
                if (dialog.ShowDialog() == DialogResult.OK)
                    picture.Image = Image.FromFile(dialog.FileName);
        }
    }
}
