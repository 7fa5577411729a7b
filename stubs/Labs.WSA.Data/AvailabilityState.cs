// Stands in for the Labs.WSA.Data library's AvailabilityState.
namespace Labs.WSA.Data
{
	public enum AvailabilityState { Public }
}
