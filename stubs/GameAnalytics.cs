// Stand-in for the GameAnalytics SDK: GA.API.Design.NewEvent records and prints each design event.
using System.Collections.Generic;
using UnityEngine;

public static class GA {
	public static class API {
		public static class Design {
			public static List<string> events = new List<string>();

			public static void NewEvent(string eventName) {
				events.Add(eventName);
				Debug.Log("Analytics event: " + eventName);
			}
		}
	}
}
