/*
 * Drives panel headers through the TestContainer's mouse calls on a shown Fixture form, then
 * checks panels, events, tooltips, styles and painted pixels. Each test puts a top panel of height
 * 80 above a panel that takes the rest of a 300 by 300 container. The header parts are found by
 * type inside the panel's layout host. They are looked up again after any change that rebuilds the
 * header, such as LineBelowHeader.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SplitContainer;
using Xunit;

namespace C1.Win.SplitContainer.Tests
{
	public class HeaderTests
	{
		[Fact]
		public void HandleClickCollapsesToAStripAndRestores()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80), last = Fixture.Panel(PanelDockStyle.Top);
			top.Collapsible = true;
			using (Fixture f = new Fixture(300, 300, top, last))
			{
				// The collapsed panel keeps a strip of SplitSectionWidth for its handle, and the
				// bounds below are measured in it.
				int strip = f.Container.SplitSectionWidth;
				Assert.False(top.Collapsed);
				f.Container.ClickAt(Fixture.Center(Fixture.Find<CollapsingHandlePanel>(top.LayoutHostInstance)));
				Assert.False(top.Visible);
				Assert.True(top.Collapsed);
				// Collapsed, the host shrinks to the strip just inside the one-pixel border, and
				// root child 1 between the hosts becomes a fixed line rather than a splitter. The
				// last host then starts after the strip and one more pixel, and its height is 298
				// less that same amount.
				Assert.Equal(new Rectangle(1, 1, 298, strip), top.LayoutHostInstance.Bounds);
				Assert.IsType<FixedLinePanel>(f.Root.Children[1]);
				Assert.Equal(1 + strip + 1, last.LayoutHostInstance.Bounds.Y);
				Assert.Equal(298 - strip - 1, last.LayoutHostInstance.Height);

				f.Container.ClickAt(Fixture.Center(Fixture.Find<CollapsingHandlePanel>(top.LayoutHostInstance)));
				Assert.True(top.Visible);
				// Restoring gives back the host's full 80 rows, of which the panel itself gets 80
				// - strip below the handle strip.
				Assert.Equal(80, top.LayoutHostInstance.Height);
				Assert.Equal(80 - strip, top.Bounds.Height);

				// Setting Collapsed from code hides the panel just as the handle click does.
				top.Collapsed = true;
				Assert.False(top.Visible);
			}
		}

		[Fact]
		public void HeaderTakesClicksOnceEachAndHeaderHeight()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "Header");
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			{
				int clicks = 0, doubleClicks = 0;
				top.HeaderClick += (s, e) => clicks++;
				top.HeaderDoubleClick += (s, e) => doubleClicks++;
				HeaderPanel header = Fixture.Find<HeaderPanel>(top.LayoutHostInstance);
				// The header spans the inner width at the top of the host with HeaderHeight rows,
				// and the panel's client area begins right below it.
				Assert.Equal(new Rectangle(1, 1, 298, f.Container.HeaderHeight), header.Bounds);
				Assert.Equal(header.Bounds.Bottom, top.Top);

				Point text = Fixture.Center(Fixture.Find<HeaderContentPanel>(header));
				f.Container.ClickAt(text);
				Assert.Equal(1, clicks);
				// ClickAt raises no double click, so each counter moves only with its own gesture.
				f.Container.DoubleClickAt(text);
				Assert.Equal(1, doubleClicks);

				// The line below the header belongs to the header itself.
				f.Container.LineBelowHeader = true;
				// Turning on the line rebuilds the header, so the earlier reference would be
				// stale.
				header = Fixture.Find<HeaderPanel>(top.LayoutHostInstance);
				Rectangle line = Fixture.Find<FixedLinePanel>(header).Bounds;
				Assert.Equal(header.Bounds.Bottom, line.Bottom);
				// A click on the line's top row, 10 pixels in, must count as a header click.
				f.Container.ClickAt(new Point(line.X + 10, line.Y));
				Assert.Equal(2, clicks);

				// A disabled panel ignores both single and double clicks on its header.
				top.Enabled = false;
				f.Container.ClickAt(text);
				f.Container.DoubleClickAt(text);
				Assert.Equal(2, clicks);
				Assert.Equal(1, doubleClicks);
			}
		}

		[Fact]
		public void FinishedDrawHeaderKeepsTheCaptionFromBeingDrawn()
		{
			// A caption of wide letters in red makes the header paint leave red pixels that the
			// second paint can be compared against.
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "WWWWWW");
			top.HeaderForeColor = Color.Red;
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			{
				Rectangle header = Fixture.Find<HeaderPanel>(top.LayoutHostInstance).Bounds;
				using (Bitmap bmp = f.Paint())
					Assert.NotEqual(0, Fixture.CountPixels(bmp, header, Color.Red));
				Rectangle drawn = Rectangle.Empty;
				// Setting Finished in the handler keeps the default caption from being painted;
				// the bounds the handler got must lie inside the header and not be empty.
				top.DrawHeader += (s, e) => { drawn = e.Bounds; e.Finished = true; };
				using (Bitmap bmp = f.Paint())
					Assert.Equal(0, Fixture.CountPixels(bmp, header, Color.Red));
				Assert.True(header.Contains(drawn) && drawn.Width > 0);
			}
		}

		[Fact]
		public void LongCaptionIsTrimmedAndBecomesTheToolTip()
		{
			const TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter;
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "MMMM &Wide caption");
			top.HeaderForeColor = Color.Black;
			top.HeaderBackColor = Color.White;
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			using (Bitmap reference = new Bitmap(300, 40))
			using (Graphics g = Graphics.FromImage(reference))
			{
				// A width where "MMMM…" fits and "MMMM W…" (the cut that would leave a lone '&') does not.
				Font font = f.Container.Font;
				int fits = TextRenderer.MeasureText(g, "MMMM…", font, new Size(int.MaxValue, int.MaxValue), flags).Width;
				Assert.True(TextRenderer.MeasureText(g, "MMMM &W…", font, new Size(int.MaxValue, int.MaxValue), flags).Width > fits + 1);
				// The text element gets fits + 1 pixels, as the next assert checks; the other 2 +
				// 4 + 3 go to parts of the container and header outside it.
				f.Container.Width = fits + 1 + 2 + 4 + 3;

				TextElement text = Fixture.Find<TextElement>(top.LayoutHostInstance);
				Rectangle rect = text.Bounds;
				Assert.Equal(fits + 1, rect.Width);
				// The reference is "MMMM…" drawn with the same font and flags in a rectangle of
				// the text element's size, so the painted caption must match it pixel for pixel
				// from the element's corner.
				g.Clear(Color.White);
				TextRenderer.DrawText(g, "MMMM…", font, new Rectangle(Point.Empty, rect.Size), Color.Black, flags);
				using (Bitmap bmp = f.Paint())
				{
					for (int y = 0; y < rect.Height; y++)
						for (int x = 0; x < rect.Width; x++)
							Assert.Equal(reference.GetPixel(x, y).ToArgb(), bmp.GetPixel(rect.X + x, rect.Y + y).ToArgb());
				}
				IToolTipElement cell = Fixture.Find<HeaderContentPanel>(top.LayoutHostInstance);
				// The tooltip keeps the untrimmed caption, ampersand included.
				Assert.Equal("MMMM &Wide caption", cell.ToolTipText);

				top.Text = "MM";
				// After a repaint with a caption that fits, the tooltip is empty.
				f.Paint().Dispose();
				Assert.Equal(string.Empty, cell.ToolTipText);
			}
		}

		[Fact]
		public void CloseButtonHidesThePanelOnlyWhenReleasedOverIt()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "Closable");
			top.ShowCloseButton = true;
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			{
				int closed = 0;
				top.CloseButtonClick += (s, e) => closed++;
				Point button = Fixture.Center(Fixture.Find<CloseButtonElement>(top.LayoutHostInstance));
				// The button is hovered, then pressed and dragged 40 pixels down so the release
				// falls away from it; this must neither hide the panel nor raise CloseButtonClick.
				f.Container.MoveTo(button, MouseButtons.None);
				f.Container.Drag(button, 0, 40);
				Assert.True(top.Visible);
				Assert.Equal(0, closed);

				// A full click on the button hides the panel and raises the event once.
				f.Container.ClickAt(button);
				Assert.False(top.Visible);
				Assert.Equal(1, closed);
			}
		}

		[Fact]
		public void ToolTipTextsFallBackToTheContainer()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "Tools");
			top.Collapsible = true;
			top.ShowCloseButton = true;
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			{
				IToolTipElement handle = Fixture.Find<CollapsingHandlePanel>(top.LayoutHostInstance);
				IToolTipElement close = Fixture.Find<CloseButtonElement>(top.LayoutHostInstance);
				f.Container.CollapsingToolTip = "Fold {0}";
				// The format's {0} takes the panel caption, and the panel's own format then wins
				// over the container's.
				Assert.Equal("Fold Tools", handle.ToolTipText);
				top.CollapsingToolTip = "Hide {0}";
				Assert.Equal("Hide Tools", handle.ToolTipText);
				top.Text = "";
				// With an empty caption the result is just "Hide", with no space left where the
				// {0} stood.
				Assert.Equal("Hide", handle.ToolTipText);
				f.Container.CollapsedToolTip = "Unfold {0}";
				top.Visible = false;
				// A hidden panel shows the collapsed format instead, here the container's, because
				// the panel sets none.
				Assert.Equal("Unfold", handle.ToolTipText);

				// The close button's tooltip likewise uses the panel's text when it is set and the
				// container's otherwise.
				f.Container.CloseButtonToolTip = "Shut";
				Assert.Equal("Shut", close.ToolTipText);
				top.CloseButtonToolTip = "Mine";
				Assert.Equal("Mine", close.ToolTipText);
			}
		}

		[Fact]
		public void CloseButtonStyleFallsBackToTheContainer()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 80, "Styled");
			top.ShowCloseButton = true;
			using (Fixture f = new Fixture(300, 300, top, Fixture.Panel(PanelDockStyle.Top)))
			{
				f.Container.CloseButtonStyle.BackColor = Color.Red;
				f.Container.CloseButtonStyle.Hot.BackColor = Color.Lime;
				// The panel's close button style has no colours of its own yet, so both the normal
				// and the hot back colour come from the container's style.
				Assert.Equal(Color.Red, top.CloseButtonStyle.GetBackColor());
				Assert.Equal(Color.Lime, top.CloseButtonStyle.Hot.GetBackColor());
				top.CloseButtonStyle.BackColor = Color.Blue;
				// Setting the panel's normal back colour overrides only that state; the hot colour
				// still comes from the container, as the element shows once IsHot is set.
				Assert.Equal(Color.Blue, top.CloseButtonStyle.GetBackColor());

				CloseButtonElement button = Fixture.Find<CloseButtonElement>(top.LayoutHostInstance);
				Assert.Equal(Color.Blue, button.RenderStyle.BackColor);
				button.IsHot = true;
				Assert.Equal(Color.Lime, button.RenderStyle.BackColor);
			}
		}
	}
}
