/*
 * SQLite row that stores an iOS device token (required) and an optional tag, and stamps AddDate
 * when constructed with the current time passed through ToEasternTimeZone(true).
 */
using System;
using SQLite;
using CLUBAPP.Extensions;

namespace CLUBAPP.DbModels
{
    public class IosPushSetting
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        [NotNull]
        public string DeviceToken { get; set; }

        public string Tag { get; set; }

        public DateTime AddDate { get; set; }

        public IosPushSetting()
        {
            AddDate = DateTime.Now.ToEasternTimeZone(true);
        }
    }
}
