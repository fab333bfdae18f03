using Autofac;
using System;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Holds the single Autofac container shared by the whole app.
    /// </summary>
    public static class ServiceLocator
    {
        private static IContainer m_container;

        /// <summary>
        /// Install Autofac container IoC must be call it asap in Startup.cs file
        /// </summary>
        /// <param name="container">Autofac container</param>
        public static void InstallContainer(IContainer container)
        {
            // A later call replaces the container for all subsequent Resolve calls.
            m_container = container;
        }

        /// <summary>
        /// Resolves a the especific interface established by T parameter
        /// </summary>
        /// <typeparam name="T">The interface type to resolve</typeparam>
        /// <returns>The interface type created</returns>
        public static T Resolve<T>()
        {
            // Resolving before InstallContainer fails with a clear InvalidOperationException
            // instead of a NullReferenceException.
            if (m_container == null)
            {
                throw new InvalidOperationException("Install container must be called first with a valid IoC container");
            }

            // An unregistered type makes Autofac throw here.
            return m_container.Resolve<T>();
        }


    }
}
