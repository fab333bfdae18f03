/*
 * Shows a list of groups in a RecyclerView as one flat run of rows: each group, itself an IList,
 * takes a row for the group object followed by one row per element. Row positions are never
 * stored; ItemCount, LocateItemByIndex, GetIndexOfItem and the group-row helpers walk the outer
 * list each time, counting Count + 1 per group, so A with two elements and B with one give rows A,
 * a1, a2, B, b1 and a count of 5. The adapter listens to the outer list and to every group,
 * turning adds and removes into row range notifications and larger changes into a full refresh. It
 * also points every ObservableItem, groups included, at itself so an item's change call redraws
 * its row.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using BRARETEC.Mobile.POS.Controls.GridViewExt;
using BRARETEC.Mobile.POS.Droid.Helper;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Droid.Controls.GridViewExt
{
    public class GroupedGridViewAdapter : RecyclerView.Adapter, INotifyItemChanged, IGroupableAdapter
    {
        #region Fields

        /// <summary>
        /// Expected to be an IList whose elements are lists; a value that is not an IList gives no
        /// rows. Typed as object so any ItemsSource can be assigned.
        /// </summary>
        private object m_items;
        private BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt m_gridViewExt;
        private const string NamespaceViewHolder = "BRARETEC.Mobile.POS.Droid.Controls.GridViewExt.CustomViewHolder.{0}ViewHolder";

        #endregion

        #region Class Constructor

        public GroupedGridViewAdapter(object items, BRARETEC.Mobile.POS.Controls.GridViewExt.GridViewExt gridView)
        {
            m_gridViewExt = gridView;
            Items = items;
        }

        #endregion
       
        #region Properties

        public object Items
        {
            get { return m_items; }
            set
            {
                // Both unhooks run while Items still holds the old value, since the subscription
                // helpers read Items; this detaches every old item and stops the old outer list
                // and its groups from calling this adapter.
                SubscribeToItemNotificationChanges(false);
                SubscribeToCollectionChanges(false);
                m_items = value;
                // Collection events are hooked before items are pointed here, and then the whole
                // set is redrawn.
                SubscribeToCollectionChanges(true);
                SubscribeToItemNotificationChanges(true);
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount
        {
            // Recomputed by a full walk on each call, never cached.
            get { return GetItemsCount(); }
        }
        #endregion

        #region Methods

        #region RecyclerView Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return CreateCustomViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as IViewHolder;
            if (viewHolder != null)
            {
                // Positions past the last row give null and leave the holder unchanged.
                var item = LocateItemByIndex(position);
                if (item != null)
                {
                    viewHolder.Upadate(item);
                }
            }
        }

        public override int GetItemViewType(int position)
        {
            // Rows whose object is not an ObservableItem, including group rows for plain lists,
            // get type 0 and the item layout; a group row gets the header layout only if its
            // object has a nonzero ItemType or, with HeaderType set, a type name starting with it.
            var dataItem = LocateItemByIndex(position) as ObservableItem;
            if (dataItem != null)
            {
                if (!string.IsNullOrEmpty(m_gridViewExt.HeaderType))
                {
                    return dataItem.GetType().Name.StartsWith(m_gridViewExt.HeaderType) ? 1 : 0;
                }

                return dataItem.ItemType;
            }

            return 0;
        }
        #endregion

        void INotifyItemChanged.NotifyItemChanged(object item, string propertyName)
        {
            // The walk follows row order, so its count is the row position; the property name is
            // not used.
            var index = GetIndexOfItem(item);
            if (index > -1)
            {
                NotifyItemChanged(index);
            }
        }

        object IGroupableAdapter.FindItemByPosition(int position)
        {
            // Used by the renderer's span lookup to make header rows span the full width.
            return LocateItemByIndex(position);
        }

        private int GetIndexOfItem(object item)
        {
            // Starts at -1 so the first visited item, the first group row, counts as 0; e.g. a2 in
            // A[a1, a2] is the third item visited and gets 2.
            int index = -1;
            bool found = false;
            EnumerateAllItems((currentItem) =>
            {
                index++;
                // Reference comparison, so only the same instance matches, and the walk stops at
                // the first match.
                if (item == currentItem)
                {
                    found = true;
                    return false;
                }

                return true;
            });

            if (!found)
                return -1;

            return index;
        }

        #region Enumerations methods
        /// <summary>
        /// Visits only elements inside groups, never the group objects; a false return ends the
        /// whole walk.
        /// </summary>
        private void EnumerateInnerItems(Func<object, bool> callback)
        {
            if (Items != null)
            {
                var itemsList = Items as IList;
                if (itemsList != null)
                {
                    foreach (var item in itemsList)
                    {
                        var innerList = item as IList;
                        if (innerList != null)
                        {
                            foreach (var element in innerList)
                            {
                                if (!callback(element))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void EnumerateOuterItems(Func<IList, bool> callback)
        {
            if (Items != null)
            {
                var itemsList = Items as IList;
                if (itemsList != null)
                {
                    // The foreach casts each outer element to IList, so every outer element is
                    // expected to be a list; another type makes the cast throw.
                    foreach (IList innerList in itemsList)
                    {
                        if (!callback(innerList))
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits in row order: each outer element, then its elements if it is a list. A false
        /// return from the callback ends the walk at once.
        /// </summary>
        private void EnumerateAllItems(Func<object, bool> callback)
        {
            if (Items != null)
            {
                var itemsList = Items as IList;
                if (itemsList != null)
                {
                    foreach (var item in itemsList)
                    {
                        if (!callback(item))
                        {
                            return;
                        }

                        var internalList = item as IList;
                        if (internalList != null)
                        {
                            foreach (var element in internalList)
                            {
                                if (!callback(element))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Subscription methods

        private void SubscribeToCollectionChanges(bool doSubscription)
        {
            var notifyCollection = Items as INotifyCollectionChanged;
            if (notifyCollection != null)
            {
                if (doSubscription)
                {
                    notifyCollection.CollectionChanged += OnOuterCollectionCollectionChanged;
                }
                else
                {
                    notifyCollection.CollectionChanged -= OnOuterCollectionCollectionChanged;
                }
            }

            // Every group is hooked or unhooked as well, so adds and removes inside a group reach
            // OnInnerCollectionChanged.
            EnumerateOuterItems(l =>
            {
                var innerNotifyCollection = l as INotifyCollectionChanged;
                if (innerNotifyCollection != null)
                {
                    if (doSubscription)
                    {
                        innerNotifyCollection.CollectionChanged += OnInnerCollectionChanged;
                    }
                    else
                    {
                        innerNotifyCollection.CollectionChanged -= OnInnerCollectionChanged;
                    }
                }

                return true;
            });
        }

        #endregion

        #region CollectionChange events

        /// <summary>
        /// Add and Remove report their rows; Replace and Reset refresh every row. Move causes no
        /// notification here.
        /// </summary>
        private void OnOuterCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Events that carry no position are ignored.
                    if (args.NewItems != null && args.NewStartingIndex >= 0)
                    {
                        foreach (var item in args.NewItems)
                        {
                            // The group is already in the list, so this is its group row as now
                            // laid out: C[c1, c2] added after A[a1, a2] and B[b1] lands at row 5,
                            // and rows 5 to 7 are inserted.
                            var index = DetermineOuterItemIndex(item);
                            if (index >= 0)
                            {
                                var inner = item as INotifyCollectionChanged;
                                if (inner != null)
                                {
                                    inner.CollectionChanged += OnInnerCollectionChanged;
                                }

                                // The header row and the elements the new group already holds,
                                // which report their changes here too.
                                SubscribeToItemNotificationChanges(true);
                                NotifyItemRangeInserted(index, ((IList)item).Count + 1);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (args.OldItems != null && args.OldStartingIndex >= 0)
                    {
                        for (int i = 0; i < args.OldItems.Count; i++)
                        {
                            var inner = args.OldItems[i] as INotifyCollectionChanged;
                            if (inner != null)
                            {
                                inner.CollectionChanged -= OnInnerCollectionChanged;
                            }

                            // The group has already left the list, so its old row is found by
                            // summing Count + 1 over the groups still before its outer index;
                            // removing B from A[a1, a2], B[b1], C[c1] gives 3, and rows 3 and 4
                            // are removed.
                            var index = DetermineRealOuterItemIndex(args.OldStartingIndex + i);
                            if (index >= 0)
                            {
                                // The header row and the elements the group held.
                                NotifyItemRangeRemoved(index, ((IList)args.OldItems[i]).Count + 1);
                            }
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The old groups' handlers are dropped and the new groups' added before the
                    // full refresh.
                    foreach (var inner in args.OldItems.OfType<INotifyCollectionChanged>())
                    {
                        inner.CollectionChanged -= OnInnerCollectionChanged;
                    }
                    foreach (var inner in args.NewItems.OfType<INotifyCollectionChanged>())
                    {
                        inner.CollectionChanged += OnInnerCollectionChanged;
                    }
                    // Re-points every ObservableItem in the list, which covers those in the new
                    // groups.
                    SubscribeToItemNotificationChanges(true);
                    NotifyDataSetChanged();
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A clear names no groups; a cleared group stops calling this adapter at its
                    // next change (OnInnerCollectionChanged).
                    NotifyDataSetChanged();
                    break;
            }
        }

        private void OnInnerCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (DetermineOuterItemIndex(sender) < 0)
            {
                // A group no longer in the list (a cleared one) stops calling this adapter.
                ((INotifyCollectionChanged)sender).CollectionChanged -= OnInnerCollectionChanged;
                return;
            }

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (args.NewItems != null && args.NewStartingIndex >= 0)
                    {
                        var outerIndex = DetermineOuterItemIndex(sender);
                        if (outerIndex >= 0)
                        {
                            // The group row sits at outerIndex, so element i of the group is row
                            // outerIndex + i + 1: adding b2 at index 1 of B, whose row is 3,
                            // inserts row 5.
                            NotifyItemRangeInserted(outerIndex + args.NewStartingIndex + 1, args.NewItems.Count);
                        }

                        foreach (var item in args.NewItems)
                        {
                            var observableItem = item as ObservableItem;
                            if (observableItem != null)
                            {
                                // Added elements are pointed at this adapter so their change calls
                                // find their rows.
                                observableItem.SetNotificationTo(this);
                            }
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (args.OldItems != null && args.OldStartingIndex >= 0)
                    {
                        var outerIndex = DetermineOuterItemIndex(sender);
                        if (outerIndex >= 0)
                        {
                            // Same offset as for adds; rows before the group are untouched by a
                            // change inside it, so the group's row is still correct.
                            NotifyItemRangeRemoved(outerIndex + args.OldStartingIndex + 1, args.OldItems.Count);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    // Replace and Reset inside a group re-point every item and redraw all rows
                    // rather than working out ranges.
                    SubscribeToItemNotificationChanges(true);
                    NotifyDataSetChanged();
                    break;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Returns the row of the given group: Count + 1 is added for each list before it, and the
        /// match is by reference. Outer elements that are not lists add nothing. It gives -1 when
        /// the group is absent or Items is not an IList.
        /// </summary>
        private int DetermineOuterItemIndex(object sourceList)
        {
            var itemsList = Items as IList;
            if (itemsList != null)
            {
                var currentIndex = 0;
                foreach (var item in itemsList)
                {
                    if (item == sourceList)
                    {
                        return currentIndex;
                    }

                    var innerList = item as IList;
                    if (innerList != null)
                    {
                        currentIndex += innerList.Count + 1;
                    }
                }
            }

            return -1;
        }

        private int DetermineRealOuterItemIndex(int outerIndex)
        {
            var itemsList = Items as IList;
            if (itemsList != null)
            {
                // Zero maps straight to row 0; a positive index k sums Count + 1 over outer
                // elements 0 to k - 1 as they are now, which after a removal are the groups that
                // stood before the removed one. An index below 0 or above Items.Count gives -1.
                if (outerIndex > 0)
                {
                    var outerCollectionIndex = outerIndex - 1;
                    if (outerCollectionIndex < itemsList.Count)
                    {
                        var counter = 0;
                        for (int i = 0; i <= outerCollectionIndex; i++)
                        {
                            var innerList = itemsList[i] as IList;
                            if (innerList != null)
                            {
                                counter += innerList.Count + 1;
                            }
                        }

                        return counter;
                    }
                }
                else if (outerIndex == 0)
                {
                    return 0;
                }
            }

            return -1;
        }

        private object LocateItemByIndex(int position)
        {
            var itemsList = Items as IList;
            if (itemsList != null)
            {
                var counter = 0;
                var totalItems = 0;
                foreach (var item in itemsList)
                {
                    // counter holds the row of the current group and totalItems the row just after
                    // its last element.
                    if (counter == position)
                    {
                        return item;
                    }

                    var innerList = item as IList;
                    if (innerList != null)
                    {
                        totalItems += innerList.Count + 1;
                    }

                    if (position < totalItems)
                    {
                        // Subtracts the group's row and one more for the group row itself, e.g.
                        // position 2 with A at row 0 gives element 1, a2.
                        return innerList[position - counter - 1];
                    }

                    counter = totalItems;
                }
            }

            return null;
        }

        private void SubscribeToItemNotificationChanges(bool doSubcription)
        {
            EnumerateAllItems(item =>
            {
                var observableItem = item as ObservableItem;
                if (observableItem != null)
                {
                    // Passing null detaches an item; false is used in the Items setter before the
                    // list is replaced. Group objects are visited too.
                    observableItem.SetNotificationTo(doSubcription ? this : null);
                }

                return true;
            });
        }

        private int GetItemsCount()
        {
            int count = 0;
            EnumerateOuterItems(l =>
            {
                count += l.Count + 1; //count the items on the inner list and also the Group
                return true;
            });

            return count;
        }

        private RecyclerView.ViewHolder CreateCustomViewHolder(ViewGroup parent, int viewType)
        {
            // Same mapping as GridViewAdapter: type 0 uses NativeLayout, any other type
            // NativeHeaderLayout.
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

            string fullClassName = string.Format(NamespaceViewHolder, nativeViewLayout);
            // The holder class is the layout name placed into NamespaceViewHolder; it has to be
            // found in this assembly, implement IViewHolder and take the created View as its only
            // constructor argument.
            var typeOfViewholder = Type.GetType(fullClassName);

            if (typeOfViewholder == null)
            {
                throw new Exception("The native class for layout does not exist");
            }

            if (typeOfViewholder.GetInterface(typeof(IViewHolder).Name) == null)
            {
                throw new Exception($"The {fullClassName} class must implement {typeof(IViewHolder).Name}");
            }

            return (RecyclerView.ViewHolder)Activator.CreateInstance(typeOfViewholder, viewCreated);
        }
        #endregion

        #endregion
    }
}
