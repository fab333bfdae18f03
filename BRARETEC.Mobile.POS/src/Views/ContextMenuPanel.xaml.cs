using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using BRARETEC.Mobile.POS.Models;
using BRARETEC.Mobile.POS.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Views
{
    /// <summary>
    /// Shows ContextMenuItemModel entries while IsVisible is bound to a view model flag. A choice
    /// runs the entry's ItemCommand with its Item and then CancelCommand, because the view models
    /// only clear their flag in CancelCommand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContextMenuPanel : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ContextMenuPanel), null,
            propertyChanged: (b, o, n) => ((ContextMenuPanel)b).TitleLabel.Text = (string)n);

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ContextMenuPanel), null,
            propertyChanged: (b, o, n) => ((ContextMenuPanel)b).OnItemsSourceChanged((IEnumerable)n));

        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(ContextMenuPanel));

        public ContextMenuPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised after a choice or a cancel, once the view model's commands have run.
        /// </summary>
        public event EventHandler Closed;

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Read on every opening, so the text follows a language chosen on the LogIn page.
            if (propertyName == nameof(IsVisible) && IsVisible)
            {
                CancelButton.Text = Strings.Common_Cancel;
            }
        }

        private void OnItemsSourceChanged(IEnumerable items)
        {
            ItemsList.ItemsSource = items;
            ItemsList.HeightRequest = items == null ? 0 : items.Cast<object>().Count() * ItemsList.RowHeight;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ItemsList.SelectedItem = null;

            var item = e.Item as ContextMenuItemModel;
            if (item != null && item.ItemCommand != null)
            {
                item.ItemCommand.Execute(item.Item);
            }
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void Close()
        {
            CancelCommand?.Execute(null);
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
