/*
 * Lays three labels out across a 400-pixel row drawn into a bitmap and checks their positions and
 * that painting leaves dark text pixels, then checks that a malformed layout string is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SimpleControls;
using Xunit;

namespace BrivaVik.Tests
{
    public class SimpleControlsTests
    {
        [Fact]
        public void DividingLayoutPlacesChildrenAndLabelPaintsText()
        {
            using (Bitmap bitmap = new Bitmap(400, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                RootControl root = new RootControl(graphics, new Rectangle(0, 0, 400, 100));
                SimpleLabel label = new SimpleLabel("Hello");
                SimpleLabel fixedLabel = new SimpleLabel("x");
                SimpleLabel half = new SimpleLabel("y");
                // "*,100,50%": the first child takes its preferred width, the second 100 pixels,
                // the third half of what remains.
                DividingLayout layout = new DividingLayout(root, Orientation.Horizontal, "*,100,50%", label, fixedLabel, half);
                layout.Location = new Point(0, 0);
                layout.Size = new Size(400, 100);
                layout.Layout();

                Assert.Equal(0, label.Location.X);
                Assert.True(label.Size.Width > 0);
                int auto = label.PreferredWidth;
                Assert.Equal(auto, fixedLabel.Location.X);
                Assert.Equal(auto + 100, half.Location.X);
                // With auto = 40, the third gets (int)(50·260/100) = 130.
                Assert.Equal((int)(50f * (400 - auto - 100) / 100), half.Size.Width);

                root.Paint();
                bool dark = false;
                // Looks for a pixel darker than half brightness in the top 30 rows of the label's
                // area on the white background.
                for (int x = 0; x < label.Size.Width && !dark; x++)
                    for (int y = 0; y < 30 && !dark; y++)
                        dark = bitmap.GetPixel(x, y).GetBrightness() < 0.5f;
                Assert.True(dark, "the label's text is painted");
            }
        }

        [Fact]
        public void LayoutStringThatIsNotANumberIsRefused()
        {
            // "abc" is no size, so the constructor throws.
            Assert.Throws<ArgumentException>(() => new DividingLayout(Orientation.Vertical, "*,abc", new SimpleLabel("a"), new SimpleLabel("b")));
        }
    }
}
