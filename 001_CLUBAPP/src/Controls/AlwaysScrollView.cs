/*
 * An empty ScrollView subclass; it adds no behavior of its own.
 */
namespace CLUBAPP.Controls
{
    public class AlwaysScrollView : ScrollView
    {
    }
}
