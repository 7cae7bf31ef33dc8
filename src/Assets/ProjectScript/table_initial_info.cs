/*
 * Shares one CSVReader loaded from the "initial_info" resource; Instance() creates it under a lock
 * and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class initial_info : CSVReader
{
	private static volatile initial_info _instance = null;
	private static readonly object lockHelper = new object();
	public initial_info() {
    }

    public static initial_info Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new initial_info();
				}
                _instance.Load("initial_info");
            }
        }
        return _instance;
    }
}
