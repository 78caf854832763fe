/*
 * Shows an array of key/value pairs as one breadcrumb chain, with the first pair as the root and
 * each later pair nested under the one before, and reports which pair the user picks. Assigning
 * Crumbs rebuilds the chain through RenderMe, which mutes the selection handler while it works, so
 * only user choices raise CrumbSelected with the index of the picked pair.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
	public partial class ComCrumbNav : UserControl
	{
		#region Events

		private EventHandler crumbSelected;
		public event EventHandler CrumbSelected
		{
			// Lock-free add: the combine is retried until no other thread has replaced the
			// delegate between the read and the swap.
			add
			{
				EventHandler eOld;
				EventHandler eN;
				do
				{
					eOld = crumbSelected;
					eN = (EventHandler)Delegate.Combine(eOld, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref crumbSelected, eN, eOld) != eOld);
			}
			remove
			{
				EventHandler eOld;
				EventHandler eN;
				do
				{
					eOld = crumbSelected;
					eN = (EventHandler)Delegate.Remove(eOld, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref crumbSelected, eN, eOld) != eOld);
			}
		}
		
		#endregion

		#region Properties

		private MKeyValue[] _keyVals = null;
		private bool _fireEvent = true;

		public MKeyValue[] Crumbs
		{
			get { return _keyVals; } 
			set { _keyVals = value; this.RenderMe(); }
		}

		#endregion

		public ComCrumbNav()
		{
			InitializeComponent();
			this.RenderMe();
		}

		private void RenderMe()
		{
			// Rebuilding changes SelectedItem, which would otherwise raise CrumbSelected; events
			// come back on only after a non-null array has been rendered.
			_fireEvent = false;
			kCrumb.RootItem.Items.Clear();
			
			if (_keyVals != null)
			{
				kCrumb.RootItem.ShortText = _keyVals[0].Key;
				kCrumb.RootItem.Tag = _keyVals[0];

				KryptonBreadCrumbItem last = kCrumb.RootItem;
				for (int i = 1; i < _keyVals.Length; i++)
				{
					KryptonBreadCrumbItem itm = new KryptonBreadCrumbItem(_keyVals[i].Key);
					itm.Tag = _keyVals[i];
					last.Items.Add(itm);
					last = itm;
				}
				kCrumb.SelectedItem = last;
				_fireEvent = true;
			}
			
		}

		private void kCrumb_SelectedItemChanged(object sender, EventArgs e)
		{
			if (crumbSelected != null && _fireEvent)
			{
                int i;
                MEventArgs mev = null;

                for (i = 0;i < Crumbs.Length;i++)
                {
                    // Matches by reference to the array element stored in Tag, so if no element of
                    // the current array matches, handlers receive null arguments.
                    if ((object)kCrumb.SelectedItem.Tag == (object)Crumbs[i])
                    {
                        mev = new MEventArgs(i);
                        break;
                    }
                }

                crumbSelected(this, mev);
			}
		}
    }
}
