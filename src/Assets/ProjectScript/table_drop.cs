/*
 * Shares one CSVReader loaded from the "drop" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class drop : CSVReader
{
	private static volatile drop _instance = null;
	private static readonly object lockHelper = new object();
	public drop() {
    }

    public static drop Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new drop();
				}
                _instance.Load("drop");
            }
        }
        return _instance;
    }
}
