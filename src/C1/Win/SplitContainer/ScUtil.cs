using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.SplitContainer
{
	#region ScUtil

	/// <summary>
	/// Helpers shared by the split container parts.
	/// </summary>
	internal static class ScUtil
	{
		private static float scale;

		/// <summary>
		/// Scales a size in pixels at 96 dpi to the screen's dpi, read once.
		/// </summary>
		internal static int Scale(int value)
		{
			if (scale == 0f)
			{
				scale = 1f;
				try
				{
					using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
						scale = g.DpiX / 96f;
				}
				catch (Exception)
				{
					// No screen to ask: keep 96 dpi.
				}
			}
			return (int)Math.Round(value * scale);
		}

		/// <summary>
		/// A copy of the image with its two marker colours replaced; an empty colour keeps that
		/// part as it is.
		/// </summary>
		internal static Image Replace2Colors(Image image, Color color, Color innerColor)
		{
			Bitmap bmp = new Bitmap(image);
			int[] markers = { StyleSet.CloseImageColor.ToArgb(), StyleSet.CloseImageInnerColor.ToArgb() };
			Color[] colors = { color, innerColor };
			for (int y = 0; y < bmp.Height; y++)
			{
				for (int x = 0; x < bmp.Width; x++)
				{
					int k = Array.IndexOf(markers, bmp.GetPixel(x, y).ToArgb());
					if (k >= 0 && !colors[k].IsEmpty)
						bmp.SetPixel(x, y, colors[k]);
				}
			}
			return bmp;
		}

		/// <summary>
		/// A component name that is not yet used in the container.
		/// </summary>
		internal static string CreateUniqueName(IContainer container, string name)
		{
			if (!string.IsNullOrEmpty(name) && container.Components[name] == null)
				return name;
			string baseName = string.IsNullOrEmpty(name) ? "c1SplitterPanel" : name;
			int i = 1;
			while (container.Components[baseName + i] != null)
				i++;
			return baseName + i;
		}

		/// <summary>
		/// Whether the mouse is over the element now, as its container last saw it.
		/// </summary>
		internal static bool IsElementHot(Element element)
		{
			Element root = element;
			while (root.Parent != null)
				root = root.Parent;
			SplitContainerLayout layout = root as SplitContainerLayout;
			return layout != null && element.Visible && element.Bounds.Contains(layout.Owner.LastMousePosition);
		}
	}

	#endregion

	#region DragCover

	/// <summary>
	/// While a deferred splitter drag runs, a translucent rectangle at the splitter's target,
	/// placed in screen coordinates over the container.
	/// </summary>
	internal class DragCover : IDisposable
	{
		private CoverForm form = new CoverForm();

		internal DragCover(Color color, double opacity)
		{
			this.form.BackColor = color;
			this.form.Opacity = opacity;
		}

		/// <summary>
		/// The cover's bounds in screen coordinates.
		/// </summary>
		internal Rectangle Bounds
		{
			get { return this.form.Bounds; }
			set { this.form.Bounds = value; }
		}

		/// <summary>
		/// The control the cover is shown over; the cover is owned by its form.
		/// </summary>
		internal Control Parent { get; set; }

		internal bool Visible
		{
			get { return this.form.Visible; }
			set
			{
				if (value)
				{
					Rectangle bounds = this.form.Bounds;
					this.form.Owner = this.Parent == null ? null : this.Parent.FindForm();
					this.form.Show();
					this.form.Bounds = bounds;
				}
				else
					this.form.Hide();
			}
		}

		public void Dispose()
		{
			this.form.Dispose();
		}

		private class CoverForm : Form
		{
			internal CoverForm()
			{
				this.FormBorderStyle = FormBorderStyle.None;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.Manual;
				this.MinimumSize = Size.Empty;
			}

			protected override bool ShowWithoutActivation
			{
				get { return true; }
			}
		}
	}

	#endregion
}
