/*
 * Shares one CSVReader loaded from the "drop_bless" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class drop_bless : CSVReader
{
	private static volatile drop_bless _instance = null;
	private static readonly object lockHelper = new object();
	public drop_bless() {
    }

    public static drop_bless Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new drop_bless();
				}
                _instance.Load("drop_bless");
            }
        }
        return _instance;
    }
}
