/*
 * Dialog whose single slider sets an effect's factor, with the preview redrawn from the given
 * image on each change.
 */
using System.Drawing;
using System.Windows.Forms;

namespace edycjaObrazow
{
    // asks for the strength of an effect, with a preview
    class FactorChoice : Form
    {
        TrackBar bar = new TrackBar { Dock = DockStyle.Bottom, TickFrequency = 10 };
        public int Value { get { return bar.Value; } }

        public FactorChoice(Effect ef, Image im)
        {
            PictureBox preview = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.AddRange(new Control[] { preview, bar, new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK } });
            bar.Maximum = ef == Effect.BlackWhite ? 255 : 100; // threshold or percent
            bar.ValueChanged += (s, e) => preview.Image = myBMP.ApplyEffect(im, ef, bar.Value);
            // Moving from the default 0 to half the maximum raises ValueChanged, so a preview
            // shows at once. Maximum is set first so this value fits the range.
            bar.Value = bar.Maximum / 2;
        }
    }
}
