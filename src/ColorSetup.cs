/*
 * Shows the picture in a dialog with three sliders. Any slider change packs all three values into
 * one positive and one negative RGB word and redraws the preview from the original through
 * myBMP.ColorBalance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace edycjaObrazow
{
    // asks for a colour balance: red, green and blue, each -255..255, with a preview
    class ColorSetup : Form
    {
        TrackBar[] bars = new TrackBar[3];
        public int Plus { get { return Pack(1); } }
        public int Minus { get { return Pack(-1); } }

        public ColorSetup(Image orgBmp)
        {
            ClientSize = new Size(400, 500);
            PictureBox preview = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, Image = orgBmp };
            Controls.Add(preview);
            string[] names = { "red", "green", "blue" };
            for (int i = 0; i < 3; i++)
            {
                Controls.Add(new Label { Text = names[i], Dock = DockStyle.Bottom });
                bars[i] = new TrackBar { Minimum = -255, Maximum = 255, TickFrequency = 32, Dock = DockStyle.Bottom };
                // Both words are rebuilt from all three bars, and the input is orgBmp rather than
                // the last preview, so successive changes never pile up.
                bars[i].ValueChanged += (s, e) => preview.Image = myBMP.ColorBalance(orgBmp, Plus, Minus);
                Controls.Add(bars[i]);
            }
            Controls.Add(new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK });
        }

        // 0x00RRGGBB of the settings with this sign, as balance() reads it
        int Pack(int sign)
        {
            int packed = 0;
            // Red ends up in bits 16-23: bars 200, -10, 20 give Plus 0xC80014 and Minus 0x000A00.
            foreach (TrackBar bar in bars)
                packed = packed << 8 | Math.Max(0, sign * bar.Value);
            return packed;
        }
    }
}
