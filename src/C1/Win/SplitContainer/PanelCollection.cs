using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;

namespace C1.Win.SplitContainer
{
	/// <include file='Strings/PanelCollection.xml' path='doc/PanelCollection/*'/>
	[ListBindable(false)]
	[Editor("C1.Win.SplitContainer.Design.PanelCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
	public class PanelCollection : Collection<C1SplitterPanel>
	{
		private C1SplitContainer _owner;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; layout requests are dropped while it is above zero.
		/// </summary>
		private int _updating;

		internal PanelCollection(C1SplitContainer owner)
		{
			_owner = owner;
		}

		internal bool IsUpdating
		{
			get
			{
				return _updating > 0;
			}
		}

		/// <include file='Strings/PanelCollection.xml' path='doc/BeginUpdate/*'/>
		public void BeginUpdate()
		{
			_updating++;
		}
		/// <include file='Strings/PanelCollection.xml' path='doc/EndUpdate/*'/>
		public void EndUpdate()
		{
			// Only the outermost EndUpdate requests layout; inner calls just decrease the depth.
			if (_updating > 1)
			{
				_updating--;
				return;
			}

			// An unmatched EndUpdate at depth 0 does nothing.
			if (_updating != 0)
			{
				_updating = 0;
				RequestLayout();
			}
		}

		internal C1SplitContainer Owner
		{
			get { return _owner; }
		}

		/// <include file='Strings/PanelCollection.xml' path='doc/Clear/*'/>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = Count;
				if (count > 0)
				{
					// The panels are copied out first so the collection is already empty before
					// any panel's Dispose runs and can react to it.
					C1SplitterPanel[] array = new C1SplitterPanel[count];
					Items.CopyTo(array, 0);
					base.Clear();
					for (int i = 0; i < count; i++)
						array[i].Dispose();
				}
			}
			else
				base.Clear();
		}

		/// <summary>
		/// Inserts a panel at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert the panel.</param>
		/// <param name="panel">The panel to insert.</param>
		protected override void InsertItem(int index, C1SplitterPanel panel)
		{
			if (panel == null)
				throw new ArgumentNullException("panel");

			// The panel is stored before its parent is set, so code run by SetContainer already
			// finds it in the collection.
			base.InsertItem(index, panel);
			panel.SetContainer(_owner);
			EnsureSited(panel);
			RequestLayout();
		}

		/// <summary>
		/// Replaces a panel at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the panel to replace.</param>
		/// <param name="panel">The panel to replace.</param>
		protected override void SetItem(int index, C1SplitterPanel panel)
		{
			if (panel == null)
				throw new ArgumentNullException("panel");

			// The replaced panel is detached from both the container and its control list before
			// the new panel takes its slot.
			C1SplitterPanel removedPanel = this.Items[index];
			removedPanel.SetContainer(null);
			_owner.Controls.Remove(removedPanel);

			base.SetItem(index, panel);
			panel.SetContainer(_owner);
			EnsureSited(panel);
			RequestLayout();
		}

		/// <summary>
		/// Removes the panel contained at a specified index within the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the panel to remove.</param>
		protected override void RemoveItem(int index)
		{
			// The panel is read before removal because the index is no longer valid afterwards.
			C1SplitterPanel panel = this.Items[index];
			base.RemoveItem(index);
			panel.SetContainer(null);
			_owner.Controls.Remove(panel);
			RequestLayout();
		}

		/// <summary>
		/// Removes all panels from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Detaching happens after the list is emptied; as in RemoveItem, panels leave the
			// owner's control list and layout is requested.
			int count = Items.Count;
			C1SplitterPanel[] array = new C1SplitterPanel[count];
			Items.CopyTo(array, 0);
			base.ClearItems();
			for (int i = 0; i < count; i++)
			{
				array[i].SetContainer(null);
				_owner.Controls.Remove(array[i]);
			}
			RequestLayout();
		}

		internal void RequestLayout()
		{
			// Layout is skipped during batched updates and while the owner suppresses
			// invalidation.
			if (_updating == 0 && !_owner.initializing)
				_owner.OnLayoutChanged();
		}

		internal void EnsureSited(C1SplitterPanel panel)
		{
			// Adds the panel to the owner's design container under a unique name so the designer
			// can select and serialize it; panels already sited are left alone.
			if (!_owner.initializing && panel.Site == null)
			{
				IContainer c = _owner.Container;
				if (c != null)
					c.Add(panel, ScUtil.CreateUniqueName(c, panel.Name));
			}
		}
	}
}
