/*
 * Makes a tree node that is itself a list: the node holds an observable collection of children and
 * answers the non-generic IList, ICollection and IEnumerable members by forwarding each call to
 * that collection. Each change to the children first runs the overridable OnChildrenChanged hook,
 * then re-raises the collection's own change arguments with the node as sender. A binding that
 * treats the node as a list therefore sees its children change. Subclasses keep derived state,
 * such as a count, in step with the children by overriding the hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Generic ObservableNodeItem to create observable collections arranged in tree.
    /// </summary>
    /// <typeparam name="T">A change to apply on observable collection of children. Notice that inside observavle collection must be use "ObservableItem"</typeparam>
    public class ObservableNodeItem<T> : ObservableItem, IList, INotifyCollectionChanged
    {
        #region Constructors

        public ObservableNodeItem()
        {
            m_children = new ObservableCollection<T>();
            // The collection is only assigned here and the handler is attached once, so every
            // change to the children reaches OnChildrenCollectionChanged, whether it was made
            // through Children or through the IList members.
            m_children.CollectionChanged += OnChildrenCollectionChanged;
        }
        #endregion

        #region Fields

        /// <summary>
        /// Observable collection of children of especific "T" type
        /// </summary>
        private ObservableCollection<T> m_children { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Collection of children
        /// </summary>
        public ObservableCollection<T> Children
        {
            get { return m_children; }
        }

        #endregion

        #region IList

        int IList.Add(object value)
        {
            // Goes through the collection's non-generic IList, which checks the value's type and
            // returns the index where it was added.
            return ChildrenAsIList.Add(value);
        }

        void IList.Clear()
        {
            Children.Clear();
        }

        bool IList.Contains(object value)
        {
            // The explicit cast to T throws for a value that is not a T, instead of returning
            // false; IndexOf and Insert below cast the same way.
            return Children.Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return Children.IndexOf((T)value);
        }

        void IList.Insert(int index, object value)
        {
            Children.Insert(index, (T)value);
        }

        bool IList.IsFixedSize
        {
            get { return ChildrenAsIList.IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return ChildrenAsIList.IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            ChildrenAsIList.Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            ChildrenAsIList.RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return ChildrenAsIList[index];
            }
            set
            {
                ChildrenAsIList[index] = value;
            }
        }

        #endregion

        #region ICollection

        void ICollection.CopyTo(Array array, int index)
        {
            ChildrenAsICollection.CopyTo(array, index);
        }

        int ICollection.Count
        {
            get { return ChildrenAsICollection.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return ChildrenAsICollection.IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return ChildrenAsICollection.SyncRoot; }
        }

        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        #endregion

        #region INotifyCollectionChanged

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region Helper properties

        private IList ChildrenAsIList
        {
            get { return Children; }
        }

        private ICollection ChildrenAsICollection
        {
            get { return Children; }
        }

        #endregion

        #region Private methods

        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // The hook runs before the node's listeners hear the change, so they already see any
            // state the subclass derives from the children.
            OnChildrenChanged();
            // The handler is copied into a local before the null check, so one removed between the
            // check and the call cannot cause a null invocation.
            var changed = CollectionChanged;

            if (changed != null)
            {
                changed(this, args);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Empty by default; it runs on every add, remove, replace, move or reset of the children.
        /// </summary>
        protected virtual void OnChildrenChanged()
        {
        }

        #endregion
    }
}
