/// <summary>
/// An empty class whose only constructor takes no arguments and does nothing.
/// </summary>
class EventWindow{
	public EventWindow(){;}
}
