/*
 * Checks where panels and splitters land in the container's root layout, how splitter drags resize
 * panels, and how the Panels collection keeps Controls and layout children in step. The sizes in
 * the asserts follow from a one-pixel border on each side of the container and a 4-pixel splitter
 * between neighbouring hosts. The root holds one host per panel, with a splitter between each
 * pair. DragFixture builds the three-panel layout that the drag tests share.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.SplitContainer;
using Xunit;

namespace C1.Win.SplitContainer.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void TopPanelFollowsTheWorkedExample()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top, 50), last = Fixture.Panel(PanelDockStyle.Top);
			using (Fixture f = new Fixture(300, 200, top, last))
			{
				Assert.Equal(3, f.Root.Children.Count);
				// Inside the border, the top host has its 50 rows, the splitter the next 4 from y
				// 51, and the last host the rest: 200 - 1 - 55 = 144. With no caption, each panel
				// fills its host.
				Assert.Equal(new Rectangle(1, 1, 298, 50), f.Root.Children[0].Bounds);
				Assert.Equal(new Rectangle(1, 51, 298, 4), f.Root.Children[1].Bounds);
				Assert.Equal(new Rectangle(1, 55, 298, 144), f.Root.Children[2].Bounds);
				Assert.Equal(new Rectangle(1, 1, 298, 50), top.Bounds);
				Assert.Equal(new Rectangle(1, 55, 298, 144), last.Bounds);
			}
		}

		[Fact]
		public void LeftPanelSwapsToTheRightUnderRightToLeft()
		{
			C1SplitterPanel left = Fixture.Panel(PanelDockStyle.Left, 100), last = Fixture.Panel(PanelDockStyle.Top);
			using (Fixture f = new Fixture(300, 200, left, last))
			{
				Assert.Equal(new Rectangle(1, 1, 100, 198), left.Bounds);
				f.Container.RightToLeft = RightToLeft.Yes;
				// Right to left moves the left panel to the right edge, x = 1 + 298 - 100 = 199,
				// and the last panel fills the 298 - 100 - 4 = 194 pixels left from x 1.
				Assert.Equal(new Rectangle(199, 1, 100, 198), left.Bounds);
				Assert.Equal(new Rectangle(1, 1, 194, 198), last.Bounds);
			}
		}

		[Fact]
		public void SizeRatioTakesItsShareOfTheExtent()
		{
			C1SplitterPanel top = Fixture.Panel(PanelDockStyle.Top), last = Fixture.Panel(PanelDockStyle.Top);
			top.SizeRatio = 25;
			using (Fixture f = new Fixture(300, 202, top, last))
			{
				// The extent is the height less both borders and the splitter, 202 - 2 - 4 = 196,
				// and 25 percent of it is 49.
				Assert.Equal(196, top.ContainerExtent);
				Assert.Equal(49, top.LayoutHostInstance.Height);
			}
		}

		[Fact]
		public void LastPanelMinimumTakesRoomFromTheEarlierPanels()
		{
			// Excesses over the minimum of 40 are 30, 20 and 5; the last panel needs 24 more.
			C1SplitterPanel a = Fixture.Panel(PanelDockStyle.Top, 70), b = Fixture.Panel(PanelDockStyle.Top, 60);
			C1SplitterPanel c = Fixture.Panel(PanelDockStyle.Top, 45), last = Fixture.Panel(PanelDockStyle.Top);
			last.MinHeight = 87;
			// After the borders and three splitters, 252 - 2 - 12 = 238 rows remain for panels, so
			// 70 + 60 + 45 would leave the last panel only 63.
			using (Fixture f = new Fixture(300, 252, a, b, c, last))
			{
				// The 24 rows come as 9, 10 and 5 from a, b and c, which puts c at the minimum of
				// 40.
				Assert.Equal(61, a.LayoutHostInstance.Height);
				Assert.Equal(50, b.LayoutHostInstance.Height);
				Assert.Equal(40, c.LayoutHostInstance.Height);
				Assert.Equal(87, last.LayoutHostInstance.Height);
			}
		}

		private static Fixture DragFixture(bool live, out C1SplitterPanel a, out C1SplitterPanel b)
		{
			a = Fixture.Panel(PanelDockStyle.Top, 60);
			b = Fixture.Panel(PanelDockStyle.Top, 100);
			a.ResizeWhileDragging = live;
			// Panel a starts at 60, b at 100, and the third panel takes the remaining 298 - 8 -
			// 160 = 130 rows. The live flag sets ResizeWhileDragging on a, and the next two tests
			// show it decides whether sizes change during the move or only at release.
			return new Fixture(300, 300, a, b, Fixture.Panel(PanelDockStyle.Top));
		}

		[Fact]
		public void LiveDragGrowsThePanelAndShrinksItsNeighbour()
		{
			C1SplitterPanel a, b;
			using (Fixture f = DragFixture(true, out a, out b))
			{
				// Root child 1 is the splitter between a and b.
				Point splitter = Fixture.Center(f.Root.Children[1]);
				f.Container.PressAt(splitter);
				f.Container.MoveTo(new Point(splitter.X, splitter.Y + 30));
				// Moving 30 pixels down grows a from 60 to 90 and takes the 30 from b, 100 to 70;
				// the release keeps those sizes.
				Assert.Equal(90, a.LayoutHostInstance.Height);
				Assert.Equal(70, b.LayoutHostInstance.Height);
				f.Container.ReleaseAt(new Point(splitter.X, splitter.Y + 30));
				Assert.Equal(90, a.LayoutHostInstance.Height);
				Assert.Equal(70, b.LayoutHostInstance.Height);
			}
		}

		[Fact]
		public void DeferredDragChangesNothingUntilRelease()
		{
			C1SplitterPanel a, b;
			using (Fixture f = DragFixture(false, out a, out b))
			{
				Point splitter = Fixture.Center(f.Root.Children[1]);
				f.Container.PressAt(splitter);
				f.Container.MoveTo(new Point(splitter.X, splitter.Y + 30));
				// Until release a keeps its 60 rows; the release then applies the same 30-pixel
				// move as the live drag.
				Assert.Equal(60, a.LayoutHostInstance.Height);
				f.Container.ReleaseAt(new Point(splitter.X, splitter.Y + 30));
				Assert.Equal(90, a.LayoutHostInstance.Height);
				Assert.Equal(70, b.LayoutHostInstance.Height);
			}
		}

		[Fact]
		public void CancelledSplitterMovingLeavesTheSizes()
		{
			C1SplitterPanel a, b;
			using (Fixture f = DragFixture(true, out a, out b))
			{
				// Cancelling every SplitterMoving call leaves both panels at their starting sizes.
				f.Container.SplitterMoving += (s, e) => e.Cancel = true;
				f.Container.Drag(Fixture.Center(f.Root.Children[1]), 0, 30);
				Assert.Equal(60, a.LayoutHostInstance.Height);
				Assert.Equal(100, b.LayoutHostInstance.Height);
			}
		}

		[Fact]
		public void DragStopsAtTheMinimums()
		{
			C1SplitterPanel a, b;
			using (Fixture f = DragFixture(true, out a, out b))
			{
				f.Container.Drag(Fixture.Center(f.Root.Children[1]), 0, -50);
				// Moving up 50 from 60 would leave 10, so a stops at its minimum of 40 and b grows
				// to 120. The second drag can then only move until b is back at 40, which gives a
				// 40 + 80 = 120.
				Assert.Equal(40, a.LayoutHostInstance.Height);
				f.Container.Drag(Fixture.Center(f.Root.Children[1]), 0, 200);
				Assert.Equal(120, a.LayoutHostInstance.Height);
				Assert.Equal(40, b.LayoutHostInstance.Height);
			}
		}

		[Fact]
		public void SplitterMovedIsRaisedOnlyWhenTheMouseMoved()
		{
			C1SplitterPanel a, b;
			using (Fixture f = DragFixture(true, out a, out b))
			{
				int moved = 0;
				f.Container.SplitterMoved += (s, e) => moved++;
				Point splitter = Fixture.Center(f.Root.Children[1]);
				f.Container.PressAt(splitter);
				// A press and release on the same point raise no SplitterMoved; a 10-pixel drag
				// raises exactly one.
				f.Container.ReleaseAt(splitter);
				Assert.Equal(0, moved);
				f.Container.Drag(splitter, 0, 10);
				Assert.Equal(1, moved);
			}
		}

		[Fact]
		public void DrawSplitterGetsTheSplitterBoundsAndOrientation()
		{
			C1SplitterPanel left = Fixture.Panel(PanelDockStyle.Left, 100);
			using (Fixture f = new Fixture(300, 200, left, Fixture.Panel(PanelDockStyle.Top)))
			{
				DrawSplitterEventArgs args = null;
				left.DrawSplitter += (s, e) => args = e;
				f.Paint().Dispose();
				Assert.NotNull(args);
				// The splitter of a 100-wide left panel sits right after it at x 101, 4 wide and
				// as high as the inner area. It is vertical because it separates panels placed
				// side by side.
				Assert.Equal(new Rectangle(101, 1, 4, 198), args.Bounds);
				Assert.True(args.Vertical);
			}
		}

		[Fact]
		public void PanelCollectionKeepsControlsAndLayoutInStep()
		{
			C1SplitterPanel a = Fixture.Panel(PanelDockStyle.Top), b = Fixture.Panel(PanelDockStyle.Top);
			C1SplitterPanel c = Fixture.Panel(PanelDockStyle.Top), d = Fixture.Panel(PanelDockStyle.Top);
			using (Fixture f = new Fixture(300, 300, a, b))
			{
				f.Container.Panels.Insert(0, c);
				// Inserting at index 0 puts the new host first in the root and adds the panel to
				// the container's Controls.
				Assert.Same(c.LayoutHostInstance, f.Root.Children[0]);
				Assert.Contains(c, f.Container.Controls.Cast<Control>());

				f.Container.Panels.Remove(a);
				Assert.DoesNotContain(a, f.Container.Controls.Cast<Control>());
				// Removing a leaves c and b, so the root has three children: two hosts and the
				// splitter between them.
				Assert.Equal(3, f.Root.Children.Count);

				// Assigning through the indexer replaces c with d in both Controls and the root.
				f.Container.Panels[0] = d;
				Assert.DoesNotContain(c, f.Container.Controls.Cast<Control>());
				Assert.Same(d.LayoutHostInstance, f.Root.Children[0]);

				b.Dispose();
				// Disposing a panel removes it from the collection, and a lone panel's host is the
				// only root child, with no splitter.
				Assert.Equal(new[] { d }, f.Container.Panels);
				Assert.Single(f.Root.Children);

				f.Container.Panels.Clear();
				Assert.Empty(f.Container.Controls);
				Assert.Empty(f.Root.Children);

				f.Container.Panels.Add(d);
				// Clear(true) also disposes the panels, while plain Clear only removes them.
				f.Container.Panels.Clear(true);
				Assert.True(d.IsDisposed);
				Assert.Empty(f.Container.Controls);
				Assert.Empty(f.Root.Children);
			}
		}

		[Fact]
		public void BeginUpdateHoldsTheLayoutUntilEndUpdate()
		{
			using (Fixture f = new Fixture(300, 300))
			{
				int layouts = 0;
				f.Container.LayoutUpdated += (s, e) => layouts++;
				// Between BeginUpdate and EndUpdate no LayoutUpdated is raised; EndUpdate then
				// lays out once, giving two hosts and a splitter.
				f.Container.Panels.BeginUpdate();
				f.Container.Panels.Add(Fixture.Panel(PanelDockStyle.Top));
				f.Container.Panels.Add(Fixture.Panel(PanelDockStyle.Left));
				Assert.Equal(0, layouts);
				f.Container.Panels.EndUpdate();
				Assert.Equal(1, layouts);
				Assert.Equal(3, f.Root.Children.Count);
			}
		}
	}
}
