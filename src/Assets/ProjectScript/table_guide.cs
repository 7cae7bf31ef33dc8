/*
 * Shares one CSVReader loaded from the "guide" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class guide : CSVReader
{
	private static volatile guide _instance = null;
	private static readonly object lockHelper = new object();
	public guide() {
    }

    public static guide Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new guide();
				}
                _instance.Load("guide");
            }
        }
        return _instance;
    }
}
