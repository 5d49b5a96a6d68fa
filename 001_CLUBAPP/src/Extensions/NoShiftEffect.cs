/*
 * Routing effect that the platform code resolves through its registered effect ID.
 */
namespace CLUBAPP.Extensions
{
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("Beldavan.NoShiftEffect")
        {
        }
    }
}
