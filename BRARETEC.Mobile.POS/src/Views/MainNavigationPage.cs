/*
 * Keeps, for each page added to the navigation stack, the list of view models that belong to it,
 * and tells them to unload when the page leaves. A PageBase child gets an entry when it is added,
 * seeded with its own ViewModelBase binding context. Each DynamicContentView later added anywhere
 * beneath that page appends its own ViewModelBase binding context to the entry through
 * DescendantAdded. When the child is removed, every view model in its list gets OnUnLoaded and the
 * entry is dropped. Binding contexts are read only at add time, so a context assigned later is not
 * recorded.
 */
namespace BRARETEC.Mobile.POS.Views
{
    using System.Collections.Generic;

    using BRARETEC.Mobile.POS.Controls;
    using BRARETEC.Mobile.POS.Infrastructure;

    using Xamarin.Forms;

    public class MainNavigationPage : NavigationPage
    {
        #region Constructors

        public MainNavigationPage()
        {
            this.m_viewToViewModelMap = new Dictionary<PageBase, List<ViewModelBase>>();
            // Subscribed in the constructor so that content views added at any depth are caught,
            // not just direct children.
            this.DescendantAdded += this.OnDescendantAdded;
        }

        #endregion

        #region Overridden member functions

        protected override void OnChildAdded(Element child)
        {
            var pageBase = child as PageBase;
            if (pageBase != null)
            {
                // Pages without a ViewModelBase binding context get no entry, and their
                // descendants' view models are then ignored. The page is mapped before the base
                // call raises DescendantAdded for the views it already holds.
                this.AddPageToMap(pageBase);
            }

            base.OnChildAdded(child);
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            // The base removal runs first, so view models are unloaded only after it has finished.
            base.OnChildRemoved(child, oldLogicalIndex);

            var pageBase = child as PageBase;
            if (pageBase != null)
            {
                this.RemovePageFromMap(pageBase);
            }
        }

        #endregion

        #region Event handlers

        private void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            var dynamicContentView = e.Element as DynamicContentView;
            if (dynamicContentView != null)
            {
                this.AddDescendantViewModelToMap(dynamicContentView);
            }
        }

        #endregion

        #region Member functions
        private void AddDescendantViewModelToMap(DynamicContentView dynamicContentView)
        {
            var page = this.FindParentPage(dynamicContentView) as PageBase;
            if (page != null)
            {
                var viewModel = dynamicContentView.BindingContext as ViewModelBase;
                if (viewModel != null)
                {
                    List<ViewModelBase> viewModelList = null;

                    // The same view model reached twice is appended twice and is then unloaded
                    // twice.
                    if (this.m_viewToViewModelMap.TryGetValue(page, out viewModelList))
                    {
                        viewModelList.Add(viewModel);
                    }
                }
            }
        }

        private void AddPageToMap(PageBase page)
        {
            var mainViewModel = page.BindingContext as ViewModelBase;
            if (mainViewModel != null)
            {
                var viewModelList = new List<ViewModelBase>();
                viewModelList.Add(mainViewModel);

                // Dictionary.Add throws ArgumentException if the same page is added again before
                // it has been removed.
                this.m_viewToViewModelMap.Add(page, viewModelList);
            }
        }

        private void RemovePageFromMap(PageBase page)
        {
            List<ViewModelBase> viewModelList = null;
            if (this.m_viewToViewModelMap.TryGetValue(page, out viewModelList))
            {
                foreach (var viewModel in viewModelList)
                {
                    viewModel.OnUnLoaded();
                }
                this.m_viewToViewModelMap.Remove(page);
            }
        }

        private PageBase FindParentPage(Element element)
        {
            // Walks the Parent chain upward by recursion and returns the nearest PageBase
            // ancestor, or null once it reaches an element with no parent.
            PageBase page = element.Parent as PageBase;
            if (page == null && element.Parent != null)
            {
                page = this.FindParentPage(element.Parent);
            }
            return page;
        }
        #endregion

        #region Fields

        private Dictionary<PageBase, List<ViewModelBase>> m_viewToViewModelMap;
        #endregion
    }
}
