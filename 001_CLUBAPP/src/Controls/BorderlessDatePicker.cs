/*
 * An empty DatePicker subclass; it adds no behavior of its own.
 */
namespace CLUBAPP.Controls
{
    public class BorderlessDatePicker : DatePicker
    {
    }
}
