// Stand-in for the ExitGames Photon client library: the property table and the status codes.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set
			{
				base[key] = value;
			}
		}

		internal Hashtable Merge(Hashtable other)
		{
			if (other != null)
			{
				foreach (KeyValuePair<object, object> pair in other)
				{
					if (pair.Value == null)
						Remove(pair.Key);
					else
						base[pair.Key] = pair.Value;
				}
			}
			return this;
		}
	}

	public enum StatusCode
	{
		ExceptionOnConnect = 1023,
		Connect = 1024,
		Disconnect = 1025,
		Exception = 1026,
		TimeoutDisconnect = 1040
	}
}
