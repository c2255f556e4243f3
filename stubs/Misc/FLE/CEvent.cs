// Stand-in for UnionAssets FLE: the event object and the two listener delegates.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;

		public CEvent(string name)
		{
			this.name = name;
		}
	}

	public delegate void EventHandlerFunction();

	public delegate void DataEventHandlerFunction(CEvent e);
}
