using System;

namespace BRARETEC.Mobile.POS.Infrastructure
{
	/// <summary>
	/// Allows findign custom attributes associated with a class TAttr
	/// </summary>
	public interface IAttributeService
	{
		/// <summary>
		/// Finds an attribute 
		/// </summary>
		/// <param name="TClass">Relevant class</param>
		/// <typeparam name="TAttr">The type of the attribute TAttr</typeparam>
		TAttr GetAttribute<TAttr>(Type TClass);
	}
}
