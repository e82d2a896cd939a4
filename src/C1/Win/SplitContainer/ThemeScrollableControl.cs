using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SplitContainer
{
	/// <summary>
	/// A scrollable control with a border colour and a native border style.
	/// </summary>
	[ToolboxItem(false)]
	public class ThemeScrollableControl : ScrollableControl
	{
		private Color borderColor = Color.Empty;
		private BorderStyle borderStyle = BorderStyle.None;

		/// <summary>
		/// Gets or sets the border colour.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ThemeScrollableControl.BorderColor", "The border color.")]
		public virtual Color BorderColor
		{
			get { return this.borderColor; }
			set { this.borderColor = value; }
		}

		/// <summary>
		/// Gets or sets the native border style that the window is created with.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ThemeScrollableControl.BorderStyle", "The native border style of the control.")]
		[DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				if (this.borderStyle != value)
				{
					this.borderStyle = value;
					this.UpdateStyles();
				}
			}
		}
	}
}
