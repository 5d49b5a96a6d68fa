using System.Collections.Generic;

namespace CLUBAPP.Models
{
    /// <summary>
    /// A table booking as sent to the server: the header, its table lines and its tax lines (the
    /// lower-case names are the JSON names).
    /// </summary>
    public class TableBookingEntry
    {
        public BookTableHdr_Loc bookinghdr { get; set; }
        public List<BookTableDet_Loc> bookingdet { get; set; }
        public List<BookTableDetTax_Loc> bookingtax { get; set; }
    }
}
