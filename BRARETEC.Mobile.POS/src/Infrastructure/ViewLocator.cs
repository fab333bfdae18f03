/*
 * Pairs view classes with their view models by naming convention and builds them through Autofac.
 * Initialize must run first, because LocateViews scans the assembly's exported classes under Views
 * into three maps and those pairs are then registered into the container. After that, a view is
 * requested by view-model type or by view id, and either way both objects are resolved from the
 * lifetime scope, bound together and initialized with the arguments. Pages also get handlers so
 * that appearing and disappearing activate and deactivate their view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRARETEC.Mobile.POS.Controls;
using Autofac;
using Autofac.Builder;
using Xamarin.Forms;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    public class ViewLocator : IViewLocator
    {
        /// <summary>
        /// View id, the namespace path below Views without the suffix, mapped to the view type.
        /// </summary>
        private Dictionary<string, Type> m_viewsMap;
        /// <summary>
        /// Forward and reverse pair maps, always filled together with m_viewsMap so they hold the
        /// same pairs.
        /// </summary>
        private Dictionary<Type, Type> m_viewsToViewModelsMap;
        private Dictionary<Type, Type> m_viewModelsToViewsMap;

        /// <summary>
        /// Suffixes tried in order, and the first one a class name ends with decides how its id and
        /// view-model name are cut.
        /// </summary>
        private static readonly string[] ViewSuffixes = { "View", "Page" };
        private const string ViewSuffix = "View";
        private const string PageSuffix = "Page";
        private const string ViewModelSuffix = "ViewModel";

        /// <summary>
        /// Instances are later resolved from this scope, not from the container passed to
        /// Initialize.
        /// </summary>
        public ViewLocator(ILifetimeScope container)
        {
            LifeTimeScope = container;
        }

        public void Initialize(IContainer container)
        {
            LocateViews();
            RegisterViewsAndViewModelsIntoContainer(container);
        }

        public VisualElement ResolveViewAndViewModel(Type viewModelType, object[] args = null)
        {
            Type viewType = null;

            ValidateViewLocatorInitialized();

            if (!m_viewModelsToViewsMap.TryGetValue(viewModelType, out viewType))
            {
                throw new ArgumentException($"Invalid view model type: {viewModelType}. Id was not registered in view and view model assemblies");
            }

            return BindViewModel(viewType, args);           
        }

        public VisualElement ResolveViewAndViewModel(string viewId, object[] args = null)
        {
            Type viewType = null;

            ValidateViewLocatorInitialized();

            if (!m_viewsMap.TryGetValue(viewId, out viewType))
            {
                throw new ArgumentException($"Invalid view id: {viewId}. Id was no registered in view and view model assemblies");
            }

            return BindViewModel(viewType, args);
        }

        private VisualElement BindViewModel(Type viewType, object[] args)
        {
            Type viewModelType = null;

            if (!m_viewsToViewModelsMap.TryGetValue(viewType, out viewModelType))
            {
                throw new ArgumentException($"Invalid view type: {viewType}. no corresponding view model was found for view");
            }

            // The view model is set as binding context before OnInitialize runs, so it is
            // initialized with the view already bound to it.
            VisualElement viewInstance = (VisualElement) LifeTimeScope.Resolve(viewType);
            IViewModel viewModelInstance = (IViewModel) LifeTimeScope.Resolve(viewModelType);
            viewInstance.BindingContext = viewModelInstance;
            viewModelInstance.OnInitialize(args);

            // Only pages get activation hooks. Each handler reads the view model from the sender's
            // current binding context, so a context replaced later is the one activated.
            var page = viewInstance as Page;
            if( page != null )
            {
                page.Appearing += (s, a) =>
                {
                    ApplyViewModelAction(s, vm => { vm.OnActivate(); });
                };
                page.Disappearing += (s, a) =>
                {
                    ApplyViewModelAction(s, vm => { vm.OnDeactivate();; });
                };
            }

            return viewInstance;
        }

        /// <summary>
        /// Does nothing when the sender is not a visual element or its binding context is not an
        /// IViewModel.
        /// </summary>
        private void ApplyViewModelAction(object view, Action<IViewModel> callback)
        {
            IViewModel vm = GetViewModelFromView(view);
            if( vm != null)
            {
                callback(vm);
            }
        }

        private IViewModel GetViewModelFromView(object view)
        {
            VisualElement element = view as VisualElement;
            return element?.BindingContext as IViewModel;
        }

        private void ValidateViewLocatorInitialized()
        {
            if (m_viewModelsToViewsMap == null || m_viewsMap == null)
            {
                throw new InvalidOperationException("Views locator was not properly initialized");
            }
        }

        public void LocateViews()
        {
            m_viewsMap = new Dictionary<string, Type>();
            m_viewsToViewModelsMap = new Dictionary<Type, Type>();
            m_viewModelsToViewsMap = new Dictionary<Type, Type>();

            var assembly = GetType().GetTypeInfo().Assembly;
            var viewsPrefix = $"{assembly.GetName().Name}.Views";

            foreach (var type in assembly.ExportedTypes.Where(t => t.GetTypeInfo().IsClass && t.Namespace.StartsWith(viewsPrefix)))
            {
                foreach (var viewSuffix in ViewSuffixes)
                {
                    if (type.Name.EndsWith(viewSuffix))
                    {
                        // Strips the suffix, then the prefix and its dot, so
                        // Asm.Views.Sales.CartPage gives the id Sales.Cart.
                        var viewId = type.FullName.Substring(0, type.FullName.Length - viewSuffix.Length).
							Substring(viewsPrefix.Length + 1);

                        // A class named just the suffix directly under Views yields an empty id
                        // and is skipped.
                        if (viewId.Length <= 0)
                        {
                            break;
                        }

                        // A view with no matching view model stays out of all maps, and break
                        // stops trying the remaining suffixes.
                        var viewModelType = GetViewModelTypeForView(assembly, type, viewSuffix);
                        if (viewModelType == null)
                        {
                            break;
                        }

                        // Add throws on a duplicate id or on a view model already paired with
                        // another view, so each view model backs one view.
                        m_viewsMap.Add(viewId, type);
                        m_viewsToViewModelsMap.Add(type, viewModelType);
                        m_viewModelsToViewsMap.Add(viewModelType, type);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tries two names and returns null if neither exists. For Asm.Views.Sales.CartPage it
        /// first looks for Asm.ViewModels.Sales.CartPageViewModel, then for
        /// Asm.ViewModels.Sales.CartViewModel with the suffix removed.
        /// </summary>
        private Type GetViewModelTypeForView(Assembly assembly, Type viewType, string viewSuffix)
        {
            var assemblyName = assembly.GetName().Name;
            var viewsPrefix = $"{assemblyName}.Views";
            var viewModelsPrefix = $"{assemblyName}.ViewModels";

            // NameSpace.Views.[CategoryName.]ViewName + ViewSuffix -> NameSpace.ViewModels.[CategoryName.]ViewName + ViewModelSuffix
            var viewModelName = viewType.FullName.Replace(viewsPrefix, viewModelsPrefix);
            var viewModelTypeName = viewModelName + ViewModelSuffix;
            var viewModelType = assembly.GetType(viewModelTypeName);

            if (viewModelType != null)
            {
                return viewModelType;
            }

            viewModelTypeName = viewModelName.Remove(viewModelName.Length - viewSuffix.Length) + ViewModelSuffix;
            return assembly.GetType(viewModelTypeName);
        }

        /// <summary>
        /// Registers each paired view and view model by its own type with property injection, then
        /// merges these registrations into the existing container.
        /// </summary>
        private void RegisterViewsAndViewModelsIntoContainer(IContainer container)
        {
            var containerBuilder = new ContainerBuilder();

            foreach (var view in m_viewModelsToViewsMap)
            {
                containerBuilder.RegisterType(view.Key).PropertiesAutowired();
                containerBuilder.RegisterType(view.Value).PropertiesAutowired();
            }

            // Startable components are not started during this update.
            containerBuilder.Update(container, ContainerBuildOptions.IgnoreStartableComponents);
        }
        

        private ILifetimeScope LifeTimeScope { get; set; }
    }
}
