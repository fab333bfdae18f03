/*
 * Holds one context menu entry: its display text, the item it refers to and the command to run for
 * it. When the constructor's display text is an enum value, it is replaced by a localized string;
 * any other value is kept as given.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.SharedCashier.PortableTypes;
using System.Windows.Input;
using System.Reflection;

namespace BRARETEC.Mobile.POS.Models
{
    public class ContextMenuItemModel
    {
        public object DisplayText { get; set; }
        public object Item { get; set; }
        public ICommand ItemCommand { get; set; }

        public ContextMenuItemModel()
        {
        }

        public ContextMenuItemModel(object displayText, object item, ICommand itemCommand)
        {
            DetermineMessageContent(displayText);
            Item = item;
            ItemCommand = itemCommand;
        }

        private void DetermineMessageContent(object message)
        {
            // GetType is called on the message, so a null display text throws here.
            var type = message.GetType().GetTypeInfo();
            if (type.IsEnum)
            {
                string typeName = type.Name;
                string msg = message.ToString();

                DisplayText = BuildMessage(typeName, msg);
            }
            else
                DisplayText = message;
        }

        private string BuildMessage(string msgCategory, object msg)
        {
            var localizationService = ServiceLocator.Resolve<ILocalizationService>();

            // For example, a value Edit of an enum named MenuAction gives the key
            // "MenuActionEdit"; when the resources hold no text for that key in the current UI
            // culture, the key itself is shown.
            var message = string.Format("{0}{1}", msgCategory, msg.ToString());

            var localizedMessage = Resources.Strings.ResourceManager.GetString(message, localizationService.GetCurrentUICultureInfo());

            if (!string.IsNullOrEmpty(localizedMessage))
                return localizedMessage;
            else
                return message;

        }
    }
}
