/*
 * XAML markup extension that asks the view locator from the service container for the page named
 * in Page, with its view model, and returns that view; the container must be installed before the
 * XAML loads.
 */
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Infrastructure;
using System;
using Xamarin.Forms.Xaml;

namespace BRARETEC.Mobile.POS.Markup
{
    public class LocatePageExtension : IMarkupExtension
    {
        public string Page { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var viewLocator = BRARETEC.Mobile.POS.Infrastructure.ServiceLocator.Resolve<IViewLocator>();

            var view = viewLocator.ResolveViewAndViewModel(Page, null);

            return view;
        }
    }
}
