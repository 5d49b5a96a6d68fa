/*
 * Tags each menu entry with a KeyNameAttribute that holds the key used in the menus and, for
 * entries that open a web page, that page's path. EnumExtensions.GetEnumByType finds an attribute
 * by comparing KeyValue with a key string and throws when no entry matches. Each KeyValue
 * therefore has to match the key the menus use, and only the first match is returned.
 */
namespace CLUBAPP.Enums;

/// <summary>
/// The menu entries. KeyValue is the entry's id in the menus; Name is the web page's path after
/// GlobalSetting.HostId, empty for an entry that opens a page of the app.
/// </summary>
public enum MenuId
{
    [KeyName("AboutClub")] AboutClub,
    [KeyName("AffiliatedClub")] AffiliatedClub,
    /// <summary>
    /// Paths start with a slash because GlobalSetting.HostId trims its trailing slash.
    /// </summary>
    [KeyName("BookEvent", "/Mobile/Tbl_EventMaster/Create")] BookEvent,
    [KeyName("BookedEvents", "/Mobile/EventCatholic/BookingHistory")] BookedEvents,
    [KeyName("BookTicket", "/Event/VIEW")] BookTicket,
    [KeyName("ChangePassword")] ChangePassword,
    [KeyName("ClubDocument")] ClubDocument,
    [KeyName("ClubEvents")] ClubEvents,
    [KeyName("Committee")] Committee,
    [KeyName("Contacts")] Contacts,
    [KeyName("CourseLayout")] CourseLayout,
    [KeyName("Directory")] Directory,
    [KeyName("Facility")] Facility,
    [KeyName("FeedBack")] FeedBack,
    [KeyName("FoodMenu")] FoodMenu,
    [KeyName("Gallery", "/Mobile/Gallery/Index")] Gallery,
    [KeyName("HandiCapInfo")] HandiCapInfo,
    [KeyName("Logout")] Logout,
    [KeyName("MemberLedger", "/Mobile/MemLedger/Index")] MemberLedger,
    [KeyName("Notification")] Notification,
    [KeyName("Offers")] Offers,
    [KeyName("ProfileChange", "/Mobile/Profile/ProfileView")] ProfileChange,
    [KeyName("RoomBooking", "/Mobile/RoomBooking/Create")] RoomBooking,
    [KeyName("SmartCard", "/Mobile/SMLedger/Index")] SmartCard,
    [KeyName("SmartCardLedger")] SmartCardLedger,
    [KeyName("TeeTimeBooking")] TeeTimeBooking,
}

[AttributeUsage(AttributeTargets.Field)]
public class KeyNameAttribute : Attribute
{
    /// <summary>
    /// name defaults to empty, which marks an entry without a web page path; keyValue is kept as
    /// given and compared exactly, case included.
    /// </summary>
    public KeyNameAttribute(string keyValue, string name = "")
    {
        KeyValue = keyValue;
        Name = name;
    }

    public string KeyValue { get; }
    public string Name { get; }
}
