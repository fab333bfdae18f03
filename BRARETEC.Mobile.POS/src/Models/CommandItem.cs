/*
 * Selectable item that stores IsSelected through SetProperty and lets Id hold any object.
 */
using System;
using BRARETEC.Mobile.POS.Infrastructure;

namespace BRARETEC.Mobile.POS.Models
{
    public class CommandItem : BindableBase, ISelectableItem
    {
        public Boolean m_isSelected;

        public Boolean IsSelected
        {
            get { return m_isSelected; }
            set { this.SetProperty(ref m_isSelected, value); }
        }

        public object Id { get; set; }
    }
}
