// Stands in for the maker's analytics client: keeps the recorded events in a list instead of sending them.
using System.Collections.Generic;

namespace Zenmetor.ZenmetorAnalytic
{
	public class AnalyticsClient
	{
		public enum AWSRegion { USEast1 }

		/// <summary>Every recorded event: its name and attributes, in order.</summary>
		public List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public AnalyticsClient(AWSRegion region, string accountId, string identityPoolId, string unauthRoleArn, string authRoleArn, string stream, string appName, string environment)
		{
		}

		public void RecordEvent(string name, Dictionary<string, string> attributes)
		{
			Events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, attributes));
		}
	}
}
