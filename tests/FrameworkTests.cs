/*
 * Checks the layout and style building blocks directly, without a form. DockPanel and RowPanel get
 * a Graphics from a one-pixel bitmap and place their Element children in SetBounds. The style and
 * image tests work on the shared StyleSet. Each test builds its own elements, so no test depends
 * on another's layout.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SplitContainer;
using Xunit;

namespace C1.Win.SplitContainer.Tests
{
	public class FrameworkTests
	{
		/// <summary>
		/// An element with a fixed size; a zero width or height leaves that extent to the dock, as
		/// the side and top children below show.
		/// </summary>
		private static Element Sized(int width, int height)
		{
			Element element = new Element();
			element.Size = new Size(width, height);
			return element;
		}

		[Fact]
		public void DockPanelPlacesAllFiveDocksAndFillTakesTheRest()
		{
			// The one-pixel bitmap only supplies a Graphics for SetBounds; nothing is drawn on it.
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				DockPanel panel = new DockPanel();
				Element fill = Sized(1, 1), top = Sized(0, 10), bottom = Sized(0, 20), left = Sized(15, 0), right = Sized(5, 0);
				panel.AddChild(fill, DockStyle.Fill);
				panel.AddChild(top, DockStyle.Top);
				panel.AddChild(bottom, DockStyle.Bottom);
				panel.AddChild(left, DockStyle.Left);
				panel.AddChild(right, DockStyle.Right);
				panel.SetBounds(g, new Rectangle(0, 0, 100, 100));

				// Top and bottom take the full width, so left and right only get the 70 rows
				// between y 10 and y 80; fill gets what is left, 100 - 15 - 5 = 80 wide from x 15.
				Assert.Equal(new Rectangle(0, 0, 100, 10), top.Bounds);
				Assert.Equal(new Rectangle(0, 80, 100, 20), bottom.Bounds);
				Assert.Equal(new Rectangle(0, 10, 15, 70), left.Bounds);
				Assert.Equal(new Rectangle(95, 10, 5, 70), right.Bounds);
				Assert.Equal(new Rectangle(15, 10, 80, 70), fill.Bounds);

				// Re-added with Children.Add, a child keeps its dock.
				panel.Children.Remove(top);
				panel.Children.Add(top);
				panel.SetBounds(g, new Rectangle(0, 0, 100, 100));
				// Had top lost its Top dock on the re-add, fill's 80 by 70 rectangle at (15, 10)
				// would change.
				Assert.Equal(new Rectangle(15, 10, 80, 70), fill.Bounds);
			}
		}

		[Fact]
		public void DockPanelWithoutSizeWantsWhatItsChildrenNeed()
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				DockPanel inner = new DockPanel();
				inner.Style = new Style();
				inner.Style.Padding = new Thickness(1);
				inner.AddChild(Sized(30, 10), DockStyle.Top);
				inner.AddChild(Sized(15, 20), DockStyle.Left);
				inner.AddChild(Sized(20, 5), DockStyle.Fill);
				DockPanel outer = new DockPanel();
				outer.AddChild(inner, DockStyle.Top);
				DockPanel side = new DockPanel();
				side.AddChild(Sized(35, 3), DockStyle.Top);
				outer.AddChild(side, DockStyle.Left);
				outer.SetBounds(g, new Rectangle(0, 0, 100, 100));

				// Inner's height is its padding plus its children: 1 + 10 for the top child + 20
				// for the taller of the left and fill children + 1 = 32, while its width is the
				// full 100 of its Top dock. Side then takes the 68 rows left and the 35-pixel
				// width of its widest child.
				Assert.Equal(new Rectangle(0, 0, 100, 32), inner.Bounds);
				Assert.Equal(new Rectangle(0, 32, 35, 68), side.Bounds);
			}
		}

		[Fact]
		public void RowPanelCentresItsChildren()
		{
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				RowPanel row = new RowPanel();
				Element child = Sized(10, 6);
				row.Children.Add(child);
				row.SetBounds(g, new Rectangle(5, 5, 100, 20));
				// With one sized child the row centres it: x = 5 + (100 - 10) / 2 = 50 and y = 5 +
				// (20 - 6) / 2 = 12.
				Assert.Equal(new Rectangle(50, 12, 10, 6), child.Bounds);

				// A child without a size takes the rest of the row beside the sized one.
				Element text = new Element();
				row.Children.Add(text);
				row.SetBounds(g, new Rectangle(5, 5, 100, 20));
				// The sized child now sits at the row's left edge, still centred vertically, and
				// the unsized one gets the row's remaining 90 by 20.
				Assert.Equal(new Rectangle(5, 12, 10, 6), child.Bounds);
				Assert.Equal(new Rectangle(15, 5, 90, 20), text.Bounds);
			}
		}

		[Fact]
		public void CloneOwnsItsStateParts()
		{
			// The style comes from the shared StyleSet instance, so a clone that shared its Hot,
			// Pressed or Disabled parts would change every close button's look and leak into other
			// tests.
			Style shared = StyleSet.Instance[ScStyles.CloseButton];
			Color hot = shared.Hot.BackColor, pressed = shared.Pressed.BackColor, disabled = shared.Disabled.BackColor;
			Style clone = shared.Clone();
			clone.Hot.BackColor = Color.Red;
			clone.Pressed.BackColor = Color.Green;
			clone.Disabled.BackColor = Color.Blue;
			Assert.Equal(hot, shared.Hot.BackColor);
			Assert.Equal(pressed, shared.Pressed.BackColor);
			Assert.Equal(disabled, shared.Disabled.BackColor);
			Assert.Equal(Color.Red, clone.Hot.BackColor);
		}

		[Fact]
		public void Replace2ColorsSwapsTheMarkersAndKeepsAnEmptyPart()
		{
			Bitmap glyph = (Bitmap)StyleSet.CloseButtonImage;
			using (Bitmap both = (Bitmap)ScUtil.Replace2Colors(glyph, Color.Red, Color.Blue))
			using (Bitmap outerOnly = (Bitmap)ScUtil.Replace2Colors(glyph, Color.Red, Color.Empty))
			{
				int outer = 0, inner = 0;
				for (int y = 0; y < glyph.Height; y++)
				{
					for (int x = 0; x < glyph.Width; x++)
					{
						int argb = glyph.GetPixel(x, y).ToArgb();
						if (argb == StyleSet.CloseImageColor.ToArgb())
						{
							outer++;
							Assert.Equal(Color.Red.ToArgb(), both.GetPixel(x, y).ToArgb());
							Assert.Equal(Color.Red.ToArgb(), outerOnly.GetPixel(x, y).ToArgb());
						}
						else if (argb == StyleSet.CloseImageInnerColor.ToArgb())
						{
							inner++;
							Assert.Equal(Color.Blue.ToArgb(), both.GetPixel(x, y).ToArgb());
							// With an empty inner colour, the inner marker pixels keep their
							// original value.
							Assert.Equal(argb, outerOnly.GetPixel(x, y).ToArgb());
						}
						else
							Assert.Equal(argb, both.GetPixel(x, y).ToArgb());
					}
				}
				// Without at least one pixel of each marker colour in the glyph, the loop would
				// check nothing, so the test demands both.
				Assert.True(outer > 0 && inner > 0);
			}
		}
	}
}
