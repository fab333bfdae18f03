/*
 * Feeds a flat list of data items to an Android RecyclerView for the GridViewExt control.
 * Assigning Items detaches from the old list's CollectionChanged event, attaches to the new one,
 * points each ObservableItem at this adapter and redraws everything. After that, list events
 * become row insert, remove and move notifications, and an item's own change call comes back
 * through NotifyItemChanged to redraw its row. For each row, GetItemViewType picks 0 or 1, that
 * number picks the item or header layout from the GridViewExt, and a view holder class named after
 * the layout is created by reflection and filled in OnBindViewHolder.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Android.Support.V7.Widget;
using Android.Views;
using BRARETEC.Mobile.POS.Controls.GridViewExt;
using BRARETEC.Mobile.POS.Droid.Helper;
using System.Collections.Generic;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    /// <summary>
    /// Implements IGroupableAdapter so the renderer's span lookup can read the item at a row
    /// position.
    /// </summary>
    public class GridViewAdapter : RecyclerView.Adapter, INotifyItemChanged, IGroupableAdapter
    {
        #region Fields

        /// <summary>
        /// Only used to scroll back to the first row after inserts.
        /// </summary>
        private RecyclerView m_recyclerView;
        private IList m_items;
        /// <summary>
        /// Source of the layout names, HeaderType and GotoFirstItemOnInsert; it is read on every
        /// view type and holder request, so it has to be set.
        /// </summary>
        private BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt m_gridViewExt;
        /// <summary>
        /// Turns a layout name into a view holder class name, e.g. layout ProductCell gives the
        /// class ProductCellViewHolder in the CustomViewHolder namespace.
        /// </summary>
        private const string NamespaceViewHolder = "BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder.{0}ViewHolder";

        #endregion

        #region Class Constructor

        public GridViewAdapter(IList items, RecyclerView recyclerView, BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt gridView)
        {
            m_gridViewExt = gridView;
            Items = items;
            m_recyclerView = recyclerView;
        }

        #endregion

        #region Properties

        public IList Items
        {
            get { return m_items; }
            set
            {
                // Detaching first means the list being replaced no longer sends its changes to
                // this adapter; a null or non-observable list is passed over.
                UnSubscribeNotifyCollectionChanged();
                m_items = value;
                SubscribeNotifyCollectionChanged();
                // Items already in the list are wired here; items added later are wired in
                // OnNewCollectionChanged.
                SetNotifyItemChanged();
                // The whole set is redrawn because rows of the old list do not correspond to rows
                // of the new one.
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount
        {
            // A null list shows zero rows rather than throwing.
            get { return m_items?.Count ?? 0; }
        }

        #endregion

        #region Methods

        #region RecyclerView Events

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return CreateCustomViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // A holder that is not an IViewHolder is left as created and shows no data.
            var viewHolder = holder as IViewHolder;
            if (viewHolder != null)
            {
                viewHolder.Upadate(Items[position]);
            }
        }

        public override int GetItemViewType(int position)
        {
            var dataItem = GetItemOfIndex(position);

            // A non-empty HeaderType overrides ItemType: a row is a header (1) when its item's
            // runtime type name starts with that text, e.g. HeaderType "Group" marks a GroupTitle
            // item but not a ProductItem.
            if (!string.IsNullOrEmpty(m_gridViewExt.HeaderType))
            {
                return dataItem.GetType().Name.StartsWith(m_gridViewExt.HeaderType) ? 1 : 0;
            }
            
            // Otherwise an ObservableItem supplies its own ItemType, and any other item, including
            // null, gets 0.
            var dataItemObservable = dataItem as ObservableItem;
            return dataItemObservable?.ItemType ?? 0;
        }

        #endregion

        public void NotifyItemChanged(object item, string propertyName)
        {
            // The property name is not used; the whole row is redrawn. With duplicates only the
            // first position IndexOf reports is refreshed, and an item no longer in the list gives
            // -1 and is ignored.
            var index = GetIndexOfItem(item);
            if (index > -1)
            {
                NotifyItemChanged(index);
            }
        }

        /// <summary>
        /// Lets the renderer's span lookup read the item at a row so header rows can take the full
        /// width.
        /// </summary>
        object IGroupableAdapter.FindItemByPosition(int position)
        {
            return GetItemOfIndex(position);
        }

        private int GetIndexOfItem(object element)
        {
            if (m_items == null)
            {
                return -1;
            }

            return m_items.IndexOf(element);
        }

        private object GetItemOfIndex(int index)
        {
            // A missing list gives null; any index is otherwise handed to the list's own indexer.
            if (Items == null)
            {
                return null;
            }

            return Items[index];
        }

        private RecyclerView.ViewHolder CreateCustomViewHolder(ViewGroup parent, int viewType)
        {
            // Any view type other than 0 uses the header layout, so GetItemViewType's 0 maps to
            // NativeLayout and 1 to NativeHeaderLayout.
            var nativeLayout = viewType == 0 ? m_gridViewExt.NativeLayout : m_gridViewExt.NativeHeaderLayout;
            return CreateInstanceViewHolder(parent, viewType, nativeLayout);
        }

        private RecyclerView.ViewHolder CreateInstanceViewHolder(ViewGroup parent, int viewType, string nativeViewLayout)
        {
            var viewCreated = ViewHelper.CreateViewFromLayout<Resource.Layout>(parent, viewType, nativeViewLayout);
            if (viewCreated == null)
            {
                throw new Exception("The specified Layout does not exist");
            }

            // The holder class is found by naming convention. Type.GetType with a name that is not
            // assembly-qualified searches only the calling assembly and mscorlib, so the class has
            // to live in this assembly.
            string fullClassName = string.Format(NamespaceViewHolder, nativeViewLayout);
            var typeOfViewholder = Type.GetType(fullClassName);

            if (typeOfViewholder == null)
            {
                throw new Exception("The native class for layout does not exist");
            }

            // The interface is matched by its simple name.
            if (typeOfViewholder.GetInterface(typeof(IViewHolder).Name) == null)
            {
                throw new Exception($"The {fullClassName} class must implement {typeof(IViewHolder).Name}");
            }

            // The holder class needs a public constructor taking the created View, as
            // ViewHolderBase has; the checks above turn a missing layout, class or interface into
            // an exception when the first holder is made.
            return (RecyclerView.ViewHolder)Activator.CreateInstance(typeOfViewholder, viewCreated);
        }

        #region Subscription Methods

        /// <summary>
        /// Maps collection events to row notifications one element at a time. For a Replace, the
        /// old rows are removed before the new rows are inserted.
        /// </summary>
        private void OnNewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A clear reports no items, so every row is refreshed.
                NotifyDataSetChanged();
                return;
            }

            if (e.OldItems != null)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    NotifyItemRemoved(e.OldStartingIndex + i);
                }
            }
            
            if (e.NewItems != null)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    // New ObservableItems are pointed at this adapter so their later change calls
                    // refresh their rows.
                    ObservableItem item = e.NewItems[i] as ObservableItem;
                    if (item != null)
                    {
                        item.SetNotificationTo(this);
                    }

                    NotifyItemInserted(e.NewStartingIndex + i);
                }

                // Runs once per event that brings new items, Replace included, and scrolls only
                // when GotoFirstItemOnInsert is set.
                ScrollToStart();
            }
        }

        #endregion

        #region Helper Methods

        private void ScrollToStart()
        {
            if (m_gridViewExt.GotoFirstItemOnInsert)
            {
                m_recyclerView.ScrollToPosition(0);
            }
        }

        private void UnSubscribeNotifyCollectionChanged()
        {
            var notifyItems = m_items as INotifyCollectionChanged;
            if (notifyItems != null)
            {
                notifyItems.CollectionChanged -= OnNewCollectionChanged;
            }
        }

        private void SubscribeNotifyCollectionChanged()
        {
            var notifyItems = m_items as INotifyCollectionChanged;
            if (notifyItems != null)
            {
                notifyItems.CollectionChanged += OnNewCollectionChanged;
            }
        }

        private void SetNotifyItemChanged()
        {
            if (m_items != null)
            {
                foreach (var item in m_items)
                {
                    var observableItem = item as ObservableItem;
                    if (observableItem != null)
                    {
                        observableItem.SetNotificationTo(this);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
