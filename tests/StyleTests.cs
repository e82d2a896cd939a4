/*
 * xUnit tests of C1SplitContainer styling and setup: visual style presets and the switch to
 * Custom, nested containers inheriting the outer container's settings, header colours staying with
 * their own container, layout deferred until EndInit, and naming and selection under a designer.
 * Most tests build the container through Fixture. DesignContainer and SelectionService give
 * components a design-mode site whose only service is a selection recorder that the header-line
 * click test reads back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SplitContainer;
using Xunit;

namespace C1.Win.SplitContainer.Tests
{
	public class StyleTests
	{
		/// <summary>
		/// Starting from System, a preset must set back, splitter and tooltip colours together, and
		/// System must restore SystemColors.Control.
		/// </summary>
		[Fact]
		public void VisualStyleSetsTheColoursAndReadsBack()
		{
			using (C1SplitContainer c = new C1SplitContainer())
			{
				Assert.Equal(VisualStyle.System, c.VisualStyle);
				c.VisualStyle = VisualStyle.Office2010Blue;
				Assert.Equal(Color.FromArgb(255, 207, 221, 238), c.BackColor);
				Assert.Equal(Color.FromArgb(255, 145, 166, 194), c.SplitterColor);
				Assert.Equal(ToolTipGradient.Blue, c.ToolTipGradient);
				Assert.Equal(VisualStyle.Office2010Blue, c.VisualStyle);
				// Changing any single colour by hand is expected to make the container report
				// Custom rather than the preset it came from.
				c.FixedLineColor = Color.Red;
				Assert.Equal(VisualStyle.Custom, c.VisualStyle);
				c.VisualStyle = VisualStyle.System;
				Assert.Equal(VisualStyle.System, c.VisualStyle);
				Assert.Equal(SystemColors.Control, c.BackColor);
			}
		}

		/// <summary>
		/// Only a nested container docked to Fill in the outer panel is expected to copy sizes,
		/// border, tooltip shadow and header colour when added and to follow later changes.
		/// </summary>
		[Fact]
		public void NestedContainerFollowsTheOuterOne()
		{
			C1SplitterPanel panel = Fixture.Panel(PanelDockStyle.Top);
			using (Fixture f = new Fixture(300, 300, panel))
			{
				C1SplitContainer outer = f.Container;
				outer.VisualStyle = VisualStyle.Office2010Silver;
				outer.SplitterWidth = 8;
				outer.HeaderHeight = 30;
				outer.BorderColor = Color.Red;
				outer.ToolTipShadow = true;
				panel.HeaderBackColor = Color.Lime;

				C1SplitContainer nested = new C1SplitContainer();
				nested.Dock = DockStyle.Fill;
				panel.Controls.Add(nested);
				Assert.Equal(8, nested.SplitterWidth);
				Assert.Equal(30, nested.HeaderHeight);
				Assert.Equal(Color.Red, nested.BorderColor);
				Assert.True(nested.ToolTipShadow);
				Assert.Equal(Color.Lime, nested.HeaderBackColor);

				outer.SplitterWidth = 6;
				Assert.Equal(6, nested.SplitterWidth);
				// While UpdateNestedContainers is false, the width of 5 must not reach the nested
				// container. Turning the flag back on must push the pending value, so it reads 5
				// at once.
				outer.UpdateNestedContainers = false;
				outer.SplitterWidth = 5;
				Assert.Equal(6, nested.SplitterWidth);
				outer.UpdateNestedContainers = true;
				Assert.Equal(5, nested.SplitterWidth);

				// One that does not fill the panel keeps its own sizes, but takes the visual style.
				C1SplitContainer other = new C1SplitContainer();
				panel.Controls.Add(other);
				// A container left with its default Dock keeps the width it started with, 4 here,
				// and only takes the outer visual style.
				Assert.Equal(4, other.SplitterWidth);
				Assert.Equal(VisualStyle.Office2010Silver, other.VisualStyle);
			}
		}

		/// <summary>
		/// Two containers get different splitter colours, and panel A's header must show red from
		/// its own container, not the blue set last on the other one.
		/// </summary>
		[Fact]
		public void HeaderBackgroundFollowsItsOwnContainer()
		{
			C1SplitterPanel a = Fixture.Panel(PanelDockStyle.Top, 80, "A"), b = Fixture.Panel(PanelDockStyle.Top, 80, "B");
			using (Fixture first = new Fixture(300, 300, a))
			using (Fixture second = new Fixture(300, 300, b))
			{
				first.Container.SplitterColor = Color.Red;
				second.Container.SplitterColor = Color.Blue;
				Assert.Equal(Color.Red, Fixture.Find<HeaderPanel>(a.LayoutHostInstance).RenderStyle.BackColor);
			}
		}

		/// <summary>
		/// Adding panels inside BeginInit must raise no LayoutUpdated, even after DoEvents pumps
		/// pending messages. EndInit must then lay out exactly once.
		/// </summary>
		[Fact]
		public void InitializationLaysOutOnceAtEndInit()
		{
			using (Fixture f = new Fixture(300, 300))
			{
				int layouts = 0;
				f.Container.LayoutUpdated += (s, e) => layouts++;
				f.Container.BeginInit();
				f.Container.Panels.Add(Fixture.Panel(PanelDockStyle.Top, 50));
				f.Container.Panels.Add(Fixture.Panel(PanelDockStyle.Top));
				Application.DoEvents();
				Assert.Equal(0, layouts);
				f.Container.EndInit();
				Assert.Equal(1, layouts);
				// Root is expected to hold three children after two panels were added.
				Assert.Equal(3, f.Root.Children.Count);
			}
		}

		/// <summary>
		/// Panels added after the container is sited are expected to be sited as well, giving three
		/// components with distinct names. A click 10 pixels into the fixed line under A's header
		/// must select A.
		/// </summary>
		[Fact]
		public void DesignerNamesPanelsAndSelectsOnHeaderLine()
		{
			DesignContainer design = new DesignContainer();
			using (Fixture f = new Fixture(300, 300))
			{
				design.Add(f.Container, "splitContainer");
				C1SplitterPanel a = Fixture.Panel(PanelDockStyle.Top, 80, "A"), b = Fixture.Panel(PanelDockStyle.Top);
				f.Container.Panels.Add(a);
				f.Container.Panels.Add(b);
				Assert.Equal(3, design.Components.Count);
				Assert.NotEqual(a.Site.Name, b.Site.Name);

				f.Container.LineBelowHeader = true;
				Rectangle line = Fixture.Find<FixedLinePanel>(Fixture.Find<HeaderPanel>(a.LayoutHostInstance)).Bounds;
				f.Container.ClickAt(new Point(line.X + 10, line.Y));
				Assert.Equal(new object[] { a }, design.Selection.Selected);
			}
		}

		/// <summary>
		/// Stands in for the designer: sites its components in design mode and records the
		/// selection.
		/// </summary>
		private class DesignContainer : Container
		{
			/// <summary>
			/// Every site of this container hands out this one recorder, so the test reads the
			/// selection here.
			/// </summary>
			internal readonly SelectionService Selection = new SelectionService();

			protected override ISite CreateSite(IComponent component, string name)
			{
				return new DesignSite(this, component, name);
			}

			private class DesignSite : ISite
			{
				private DesignContainer owner;

				internal DesignSite(DesignContainer owner, IComponent component, string name)
				{
					this.owner = owner;
					this.Component = component;
					this.Name = name;
				}

				public IComponent Component { get; private set; }
				public IContainer Container { get { return this.owner; } }
				public bool DesignMode { get { return true; } }
				public string Name { get; set; }

				public object GetService(Type serviceType)
				{
					// Only ISelectionService is served; any other type gets null.
					return serviceType == typeof(ISelectionService) ? this.owner.Selection : null;
				}
			}
		}

		private class SelectionService : ISelectionService
		{
			/// <summary>
			/// Starts empty and is replaced whole by either SetSelectedComponents overload, which
			/// ignores the selection type.
			/// </summary>
			internal ICollection Selected = new object[0];

			/// <summary>
			/// PrimarySelection is always null, GetComponentSelected always false, and the events
			/// never fire, so only the stored collection is observable.
			/// </summary>
			public object PrimarySelection { get { return null; } }
			public int SelectionCount { get { return this.Selected.Count; } }
			public event EventHandler SelectionChanged { add { } remove { } }
			public event EventHandler SelectionChanging { add { } remove { } }
			public bool GetComponentSelected(object component) { return false; }
			public ICollection GetSelectedComponents() { return this.Selected; }
			public void SetSelectedComponents(ICollection components) { this.Selected = components; }
			public void SetSelectedComponents(ICollection components, SelectionTypes selectionType) { this.Selected = components; }
		}
	}
}
