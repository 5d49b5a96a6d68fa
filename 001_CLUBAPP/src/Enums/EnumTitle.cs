/*
 * Turns a fixed set of menu identifier strings into display titles through a switch, and returns
 * an empty string for any identifier it does not know.
 */
namespace CLUBAPP.Enums;

public static class EnumTitle
{
    public static string GetEnumTitle(string menuid)
    {
        string Title = "";
        // Matching is exact and case-sensitive: "MemberLedger" gives "Account Ledger", but
        // "memberledger" or a null menuid falls to default and gives "". Titles are not always the
        // identifier with spaces added, since "CardPrint" gives "Print Card" and "Gallery" gives
        // "Image Gallery".
        switch (menuid)
        {
            case "MemberLedger":
                Title = "Account Ledger";
                break;
            case "SmartCard":
                Title = "Smart Card";
                break;
            case "RoomBooking":
                Title = "Room Booking";
                break;
            case "Gallery":
                Title = "Image Gallery";
                break;
            case "RoomBookingHistory":
                Title = "Room Booking History";
                break;
            case "TransactionHistory":
                Title = "Transaction History";
                break;
            case "ProfileChange":
                Title = "Profile Update";
                break;
            case "AddressChange":
                Title = "Change Address";
                break;
            case "CardPrint":
                Title = "Print Card";
                break;
            case "ClubWebsite":
                Title = "Club Website";
                break;
            case "BookTicket":
                Title = "Book Tickets";
                break;
            case "BookEvent":
                Title = "Book Event";
                break;
            case "BookedEvents":
                Title = "Booked Events";
                break;
            default:
                Title = "";
                break;
        }
        return Title;
    }
}
