// Stand-in for the Weiz.EventBus library: only the members this project calls.
namespace Weiz.EventBus.Events
{
    // Marker for the types published on the bus.
    public interface IEvent
    {
    }
}
