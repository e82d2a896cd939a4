using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SplitContainer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C1.Win.SplitContainer.Tests
{
	/// <summary>
	/// A container that lets a test send mouse events to its own handlers.
	/// </summary>
	internal class TestContainer : C1SplitContainer
	{
		internal void PressAt(Point p) { this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
		internal void MoveTo(Point p, MouseButtons button = MouseButtons.Left) { this.OnMouseMove(new MouseEventArgs(button, 0, p.X, p.Y, 0)); }
		internal void ReleaseAt(Point p) { this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }

		/// <summary>
		/// Hover, press, release and click at the point, in the order Windows Forms sends them.
		/// </summary>
		internal void ClickAt(Point p)
		{
			this.MoveTo(p, MouseButtons.None);
			this.PressAt(p);
			this.OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			this.ReleaseAt(p);
		}

		internal void DoubleClickAt(Point p)
		{
			this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
		}

		/// <summary>
		/// A press at the point, a move by the offset and a release there.
		/// </summary>
		internal void Drag(Point from, int dx, int dy)
		{
			Point to = new Point(from.X + dx, from.Y + dy);
			this.PressAt(from);
			this.MoveTo(to);
			this.ReleaseAt(to);
		}
	}

	/// <summary>
	/// A container of the given client size on a shown form, with its panels.
	/// </summary>
	internal sealed class Fixture : IDisposable
	{
		internal readonly Form Form = new Form();
		internal readonly TestContainer Container = new TestContainer();

		internal Fixture(int width, int height, params C1SplitterPanel[] panels)
		{
			this.Form.ClientSize = new Size(width + 20, height + 20);
			this.Container.SetBounds(0, 0, width, height);
			this.Form.Controls.Add(this.Container);
			foreach (C1SplitterPanel panel in panels)
				this.Container.Panels.Add(panel);
			this.Form.Show();
			Application.DoEvents();
		}

		internal static C1SplitterPanel Panel(PanelDockStyle dock, int size = -1, string text = "")
		{
			C1SplitterPanel panel = new C1SplitterPanel();
			panel.Dock = dock;
			panel.Text = text;
			if (size >= 0)
			{
				panel.KeepRelativeSize = false;
				if (panel.IsTopOrBottomDocked)
					panel.Height = size;
				else
					panel.Width = size;
			}
			return panel;
		}

		internal static T Find<T>(Element element) where T : Element
		{
			if (element is T)
				return (T)element;
			foreach (Element child in element.Children)
			{
				T found = Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		internal static Point Center(Element element)
		{
			Rectangle r = element.Bounds;
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		internal SplitContainerLayout Root
		{
			get { return (SplitContainerLayout)typeof(C1SplitContainer).GetField("root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Container); }
		}

		/// <summary>
		/// Paints the container's elements on a bitmap of its size.
		/// </summary>
		internal Bitmap Paint()
		{
			Bitmap bmp = new Bitmap(this.Container.Width, this.Container.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				this.Root.Render(g);
			return bmp;
		}

		/// <summary>
		/// How many pixels of the colour the rectangle of the bitmap holds.
		/// </summary>
		internal static int CountPixels(Bitmap bmp, Rectangle rect, Color color)
		{
			int count = 0;
			for (int y = rect.Top; y < rect.Bottom; y++)
				for (int x = rect.Left; x < rect.Right; x++)
					if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb())
						count++;
			return count;
		}

		public void Dispose()
		{
			this.Form.Dispose();
		}
	}
}
