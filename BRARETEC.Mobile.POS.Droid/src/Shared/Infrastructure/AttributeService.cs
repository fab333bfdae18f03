/*
 * Looks up a custom attribute of type TAttr declared on the given type and returns the first one
 * found, or default(TAttr) when there is none.
 */
using System;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
    /// <summary>
    /// Attribute software service.
    /// </summary>
    public class AttributeService : IAttributeService
    {
        public TAttr GetAttribute<TAttr>(Type typeClass)
        {
            TAttr ret = default(TAttr);

            // Passing false leaves out attributes inherited from base types.
            var attributes = typeClass.GetCustomAttributes(typeof(TAttr), false);
            if (attributes != null && attributes.Length > 0)
            {
                ret = (TAttr)attributes[0];
            }
            return ret;
        }
    }
}
