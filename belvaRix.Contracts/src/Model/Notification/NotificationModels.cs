using System.Collections.Generic;
using System.Runtime.Serialization;
using belvaRix.Contracts.Enum;

namespace belvaRix.Contracts.Model.Notification
{
    /// <summary>
    /// Which kinds of pending items to count.
    /// </summary>
    [DataContract]
    public class NotificationRequestModel
    {
        [DataMember(Order = 1)]
        public bool IncludeControles { get; set; }

        [DataMember(Order = 2)]
        public bool IncludeContacts { get; set; }

        [DataMember(Order = 3)]
        public bool IncludeMp { get; set; }

        [DataMember(Order = 4)]
        public bool IncludePa { get; set; }
    }

    /// <summary>
    /// Count of pending items of one kind.
    /// </summary>
    [DataContract]
    public class NotificationItem
    {
        [DataMember(Order = 1)]
        public NotificationType Type { get; set; }

        [DataMember(Order = 2)]
        public int Count { get; set; }
    }

    /// <summary>
    /// Counts of pending items, one per kind asked for.
    /// </summary>
    [DataContract]
    public class NotificationApiModel
    {
        [DataMember(Order = 1)]
        public List<NotificationItem> Items { get; set; } = new List<NotificationItem>();
    }
}
