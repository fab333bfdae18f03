/*
 * Event payload for a change in content rights. It carries a notification kind, an optional system
 * message described by function, type, category and description, and two untyped extra parameters.
 * The four constructors fill more or fewer of these fields. A field that a constructor does not
 * name keeps its enum default, and both parameters start null except in the fullest form.
 */
using BRARETEC.Foundation.SystemMessage;

namespace BRARETEC.Foundation.ContentRights
{
    public class ContentRightsChangedEventArgs
    {
        /// <param name="notification">The notification message about the change.</param>
        public ContentRightsChangedEventArgs(ContentRightsChangedNotification notification)
        {
            // Notification-only form: MessageFunction is set to None, while MessageType,
            // MessageCategory and MessageDescription keep their enum defaults.
            Notification = notification;
            MessageFunction = SystemMessageFunction.None;
            Param1 = null;
            Param2 = null;
        }

        public ContentRightsChangedEventArgs(SystemMessageFunction messageFunction, SystemMessageType messageType)
        {
            // Message-only form: Notification is None, and category and description keep their
            // defaults.
            Notification = ContentRightsChangedNotification.None;
            MessageFunction = messageFunction;
            MessageType = messageType;
            Param1 = null;
            Param2 = null;
        }

        public ContentRightsChangedEventArgs(ContentRightsChangedNotification notification, SystemMessageFunction messageFunction, SystemMessageType messageType, SystemMessageCategory messageCategory, SystemMessageDescription messageDescription)
        {
            Notification = notification;
            MessageFunction = messageFunction;
            MessageType = messageType;
            MessageCategory = messageCategory;
            MessageDescription = messageDescription;
            // The parameters are cleared here and filled only by the seven-argument constructor.
            Param1 = null;
            Param2 = null;
        }

        public ContentRightsChangedEventArgs(ContentRightsChangedNotification notification, SystemMessageFunction messageFunction, SystemMessageType messageType, SystemMessageCategory messageCategory, SystemMessageDescription messageDescription, object param1, object param2)
        {
            Notification = notification;
            MessageFunction = messageFunction;
            MessageType = messageType;
            MessageCategory = messageCategory;
            MessageDescription = messageDescription;
            Param1 = param1;
            Param2 = param2;
        }

        public ContentRightsChangedNotification Notification { get; set; }
        /// <summary>
        /// No constructor sets ServiceState, so it keeps its enum default unless it is assigned
        /// after construction.
        /// </summary>
        public MediaContentServiceState ServiceState { get; set; }
        public SystemMessageFunction MessageFunction { get; set; }
        public SystemMessageType MessageType { get; set; }
        public SystemMessageCategory MessageCategory { get; set; }
        public SystemMessageDescription MessageDescription { get; set; }
        public object Param1 { get; set; }
        public object Param2 { get; set; }
    }
}
