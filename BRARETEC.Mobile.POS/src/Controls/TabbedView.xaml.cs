/*
 * Tab control that builds one header view per item from ItemTemplate and shows a content view for
 * the selected item. Setting ItemsSource rebuilds the headers, and each header gets a tap gesture
 * that sets SelectedItem. Changing SelectedItem marks the ISelectableItem items and makes visible
 * the content view for the selected item's Id. The first time an Id is selected, its view is
 * resolved through IViewLocator and cached. The previously visible view is told it is disappearing
 * and deactivated, and the new one is told it is appearing and activated. The view cache and
 * ItemHostPanel's children are kept in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Infrastructure;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Controls {
  public partial class TabbedView : Grid {

    #region Dependency Properties

    /// <summary>
    /// Only a new list rebuilds the tabs through SetItems; changes made inside the same list
    /// instance do not raise this callback.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create<TabbedView, IList>(p => p.ItemsSource, default(IList), BindingMode.OneWay, null, propertyChanged: (bindable, oldValue, newValue) => TabbedView.ItemsSourceChanged(bindable, oldValue, newValue));

    public IList ItemsSource {
      get { return (IList)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    private static void ItemsSourceChanged(BindableObject bindable, IList oldValue, IList newValue) {
      ((TabbedView)bindable).SetItems();
    }

    /// <summary>
    /// SelectedItem Property
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create<TabbedView, object>(p => p.SelectedItem, default(object), BindingMode.OneWay, propertyChanged: OnSelectedItemChanged);

    /// <summary>
    /// SelectedItem Property
    /// </summary>
    public object SelectedItem {
      get { return GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }

    private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue) {
      TabbedView control = (TabbedView)bindable;

      if (newValue == oldValue)
        return;

      control.SetSelectedItem(newValue);
    }
    
    /// <summary>
    /// ItemTemplate Property
    /// </summary>
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create<TabbedView, DataTemplate>(p => p.ItemTemplate, default(DataTemplate), BindingMode.TwoWay);

    /// <summary>
    /// ItemTemplate Property
    /// </summary>
    public DataTemplate ItemTemplate {
      get { return (DataTemplate)GetValue(ItemTemplateProperty); }
      set { SetValue(ItemTemplateProperty, value); }
    }

    #endregion

    /// <summary>
    /// Content views keyed by the item's Id as a string; each entry is also a child of
    /// ItemHostPanel, and SetItems resets both together.
    /// </summary>
    private Dictionary<string, View> m_viewsCache;
    private ICommand m_itemSelectedCommand;

    public TabbedView() {
      InitializeComponent();

      InitializeViewsCache();

      // One command serves every header; the tapped item arrives as its parameter.
      m_itemSelectedCommand = new DelegateCommand<object>(OnItemSelected);
    }

    /// <summary>
    /// Tells the screens of the shown views that they are unloaded and removes them with the view
    /// cache. It then rebuilds one header per item and selects the first item, or null when the
    /// list is empty.
    /// </summary>
    private void SetItems() {
      // Unload notices go out before the panel is cleared, because they walk its current children.
      NotifyUnLoadChildrensToViewModels();
      InitializeViewsCache();
      ItemHostPanel.Children.Clear();

      TabsPanel.Children.Clear();
      if (ItemsSource == null) {
        return;
      }

      foreach (var item in ItemsSource) {
        TabsPanel.Children.Add(GetItemView(item));
      }

      // Setting SelectedItem runs OnSelectedItemChanged, which shows the first item's view; an
      // empty list gives null and shows nothing.
      SelectedItem = ItemsSource.Cast<object>().FirstOrDefault();
    }

    /// <summary>
    /// Create an item's presenter
    /// </summary>
    private View GetItemView(object item) {
      // Expects ItemTemplate to be set and to produce a View.
      var view = ItemTemplate.CreateContent() as View;

      view.BindingContext = item;

      // The same recognizer is added to the header and to all its nested Layout<View> children, so
      // a tap anywhere inside it selects the item.
      var gesture = new TapGestureRecognizer() { Command = m_itemSelectedCommand, CommandParameter = item };

      AddGesture(view, gesture);
      
      return view;
    }

    private void AddGesture(View view, TapGestureRecognizer gesture) {
      view.GestureRecognizers.Add(gesture);

      var layout = view as Layout<View>;
      if (layout == null)
        return;

      foreach (var child in layout.Children) {
        AddGesture(child, gesture);
      }
    }

    private void NotifyUnLoadChildrensToViewModels() {
      foreach (var view in ItemHostPanel.Children) {
        NotifyUnLoadToViewModel(view);
      }
    }

    private void NotifyUnLoadToViewModel(View view) {
      var viewModel = view.BindingContext as IViewModel;

      if (viewModel != null) {
        viewModel.OnUnLoaded();
      }
    }

    private void OnItemSelected(object selectedItem) {
      SelectedItem = selectedItem;
    }

    private void SetSelectedItem(object itemToSelect) {
      // Without items there is nothing to select yet; setting ItemsSource selects its first item.
      if (ItemsSource == null)
        return;

      IEnumerable<ISelectableItem> selectableItems = ItemsSource.OfType<ISelectableItem>();

      foreach (var item in selectableItems) {
        // Items are compared by reference; items that do not implement ISelectableItem are never
        // marked and never shown.
        item.IsSelected = item == itemToSelect;
      }

      var selecteditem = selectableItems.FirstOrDefault(e => e.IsSelected);

      if (selecteditem != null) {
        ShowItemView(selecteditem);
      }
    }

    /// <summary>
    /// Remove selected item (hides view) and show item's view to activate
    /// </summary>
    /// <param name="selectedItem">Item to active</param>
    private void ShowItemView(ISelectableItem selectedItem) {
      var panel = ItemHostPanel;

      // Only one content view is visible at a time, so the first visible child is the one being
      // left: it gets HandleDisappearing, then OnDeactivate, and is then hidden.
      var childView = panel.Children.FirstOrDefault(v => v.IsVisible);
      if (childView != null) {
        var contentView = childView as DynamicContentView;
        if (contentView != null) contentView.HandleDisappearing();

        var viewModel = childView.BindingContext as IViewModel;
        if (viewModel != null) {
          viewModel.OnDeactivate();
        }

        childView.IsVisible = false;
      }

      View view = null;
      // Items that share an Id share one cached view.
      string viewId = selectedItem.Id.ToString();

      // The first time an Id is selected, its view and view model are resolved, cached and added
      // to the panel; later selections reuse that view.
      if (!m_viewsCache.TryGetValue(viewId, out view)) {
        view = (View)ServiceLocator.Resolve<IViewLocator>().ResolveViewAndViewModel(viewId);
        m_viewsCache.Add(viewId, view);
        panel.Children.Add(view);
      }

      view.IsVisible = true;

      var viewModelToActivate = view.BindingContext as IViewModel;
      if (viewModelToActivate != null) {
        var contentView = view as DynamicContentView;
        // HandleAppearing and OnActivate run only when the view's binding context is an
        // IViewModel.
        if (contentView != null) contentView.HandleAppearing();

        viewModelToActivate.OnActivate();
      }
    }

    private void InitializeViewsCache() {
      m_viewsCache = new Dictionary<string, View>();
    }
  }
}
