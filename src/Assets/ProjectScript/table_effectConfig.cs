/*
 * Shares one CSVReader loaded from the "effectConfig" resource; Instance() creates it under a lock
 * and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class effectConfig : CSVReader
{
	private static volatile effectConfig _instance = null;
	private static readonly object lockHelper = new object();
	public effectConfig() {
    }

    public static effectConfig Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new effectConfig();
				}
                _instance.Load("effectConfig");
            }
        }
        return _instance;
    }
}
