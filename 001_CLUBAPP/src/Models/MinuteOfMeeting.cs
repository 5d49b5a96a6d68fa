/*
 * Carries one meeting record: an identifier string, the meeting date, and subject and summary
 * text.
 */
using System;

namespace CLUBAPP.Models
{
    public class MinuteOfMeeting
    {
        public string Autoid { get; set; }
        public DateTime MeetingDate { get; set; }
        public string MeetingSubject { get; set; }
        public string MeetingSummary { get; set; }

    }
}
