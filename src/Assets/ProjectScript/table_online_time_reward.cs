/*
 * Keeps a single online_time_reward reader; Instance creates it inside a lock on first request and
 * passes "online_time_reward" to the inherited Load, then returns the cached object.
 */
using UnityEngine;
public class online_time_reward : CSVReader
{
	private static volatile online_time_reward _instance = null;
	private static readonly object lockHelper = new object();
	public online_time_reward() {
    }

    public static online_time_reward Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new online_time_reward();
				}
                _instance.Load("online_time_reward");
            }
        }
        return _instance;
    }
}
