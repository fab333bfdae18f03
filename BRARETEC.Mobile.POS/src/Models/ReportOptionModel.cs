/*
 * Describes one report choice by its option value, title, description and icon. A title given as
 * an enum value is replaced by a localized string keyed by the enum type name followed by the
 * value name; any other title is stored unchanged.
 */
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Resources;
using BRARETEC.SharedCashier.PortableTypes;
using System.Reflection;

namespace BRARETEC.Mobile.POS.Models
{
    public class ReportOptionModel
    {
        public object Option { get; set; }
        public object Title { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }

        public ReportOptionModel()
        {
        }

        public ReportOptionModel(object option,object title, string description, string icon)
        {
            DetermineMessageContent(title);
            Option = option;
            Description = description;
            Icon = icon;
        }

        private void DetermineMessageContent(object message)
        {
            // GetType is called on the title, so a null title throws here.
            var type = message.GetType().GetTypeInfo();
            if (type.IsEnum)
            {
                string typeName = type.Name;
                string msg = message.ToString();

                Title = BuildMessage(typeName, msg);
            }
            else
                Title = message;
        }

        private string BuildMessage(string msgCategory, object msg)
        {
            // The localization service is resolved on each call, so the service container must
            // already be installed when an enum title is passed.
            var localizationService = ServiceLocator.Resolve<ILocalizationService>();

            var message = string.Format("{0}{1}", msgCategory, msg.ToString());

            var localizedMessage = Resources.Strings.ResourceManager.GetString(message, localizationService.GetCurrentUICultureInfo());

            // With no text for the key in the current UI culture, the key itself becomes the
            // title; for example, type ReportKind with value Daily shows "ReportKindDaily".
            if (!string.IsNullOrEmpty(localizedMessage))
                return localizedMessage;
            else
                return message;

        }
    }
}
