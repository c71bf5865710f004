/*
 * Request body that registers a device for notifications: identifier, name, push token and type,
 * all as text.
 */
namespace velreZo.CheckPlaca.App.Models.PR
{
    // POST rest/NotificationsRegistrationHandler?fmt=json
    public class NotificationsRegistrationHandler
    {
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceType { get; set; }
    }
}
