/*
 * Holds a pair: an integer identifier and its accompanying text value.
 */
namespace CLUBAPP.Models
{
    public class DataIdDet
    {
        public int DataId { get; set; }
        public string DataDet { get; set; }
    }
}
