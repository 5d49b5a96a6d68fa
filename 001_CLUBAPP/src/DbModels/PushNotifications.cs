/*
 * Two shapes of a push notification: PushNotifications is the SQLite table row, and
 * PushNotificationsAction carries the same fields plus an ActionList built from DataAction. Both
 * expose ReceiveTimeOrderBy, which NotificationExtensions sorts on before grouping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using CLUBAPP.Models;
using Newtonsoft.Json;
using CLUBAPP.Extensions;

namespace CLUBAPP.DbModels
{
    public class PushNotifications
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string NotificationId { get; set; }

        public string Subject { get; set; }
        public string Message { get; set; }
        public string DataForm { get; set; }
        public string DataId { get; set; }
        public string DataAction { get; set; }
        public string Icon { get; set; }
        public bool Viewed { get; set; }

        public DateTime ReceivedDate { get; set; }

        /// <summary>
        /// These defaults apply only at construction, so any value set afterwards, such as by an
        /// object initializer, replaces them.
        /// </summary>
        public PushNotifications()
        {
            ReceivedDate = DateTime.Now.ToEasternTimeZone(true);
            Viewed = false;
        }

        public DateTime ReceiveTimeOrderBy => ReceivedDate;
    }

    public class PushNotificationsAction
    {
        public int ID { get; set; }

        public string NotificationId { get; set; }

        public string Subject { get; set; }
        public string Message { get; set; }
        public string DataForm { get; set; }
        public string DataId { get; set; }
        public string DataAction { get; set; }
        public string Icon { get; set; }
        public bool Viewed { get; set; }

        public DateTime ReceivedDate { get; set; }

        /// <summary>
        /// Built again on each read, and JsonIgnore keeps it out of Newtonsoft JSON output.
        /// </summary>
        [JsonIgnore]
        public List<KeyDescDetails> ActionList => getActionList();

        private List<KeyDescDetails> getActionList()
        {
            List<KeyDescDetails> mycollection = new List<KeyDescDetails>();
            if (!String.IsNullOrEmpty(DataAction))
            {
                // Each '|'-separated piece becomes one entry keyed by this row's ID. For example,
                // ID 7 with "Accept|Reject" yields ("7","Accept") and ("7","Reject"). Empty pieces
                // are kept, and a null or empty DataAction gives an empty list.
                var actionArray = DataAction.Split('|').ToList();
                foreach (var atnItem in actionArray)
                {
                    mycollection.Add(new KeyDescDetails
                    {
                        DataKey = ID.ToString(),
                        DataDet = atnItem
                    });
                }
            }
            return mycollection;
        }

        public DateTime ReceiveTimeOrderBy => ReceivedDate;
    }
}
