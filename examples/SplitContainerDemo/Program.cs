using System;
using System.Windows.Forms;
using C1.Win.SplitContainer;

// Opens a form with a split container: a Top panel with a caption and a close button, a
// collapsible Left panel, and a last panel that holds a nested split container.
static class Program
{
	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();

		C1SplitContainer outer = new C1SplitContainer();
		outer.Dock = DockStyle.Fill;
		outer.VisualStyle = VisualStyle.Office2010Blue;

		C1SplitterPanel top = new C1SplitterPanel();
		top.Text = "Top";
		top.ShowCloseButton = true;

		C1SplitterPanel left = new C1SplitterPanel();
		left.Dock = PanelDockStyle.Left;
		left.Text = "Left";
		left.Collapsible = true;

		C1SplitterPanel rest = new C1SplitterPanel();
		outer.Panels.Add(top);
		outer.Panels.Add(left);
		outer.Panels.Add(rest);

		// Placed in a panel of the outer container, the nested one takes its look.
		C1SplitContainer nested = new C1SplitContainer();
		nested.Dock = DockStyle.Fill;
		nested.Panels.Add(new C1SplitterPanel());
		nested.Panels.Add(new C1SplitterPanel());
		rest.Controls.Add(nested);

		Form form = new Form();
		form.Text = "Split container";
		form.ClientSize = new System.Drawing.Size(640, 480);
		form.Controls.Add(outer);
		Application.Run(form);
	}
}
