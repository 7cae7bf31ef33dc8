/*
 * Shares one CSVReader loaded from the "active" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class active : CSVReader
{
	private static volatile active _instance = null;
	private static readonly object lockHelper = new object();
	public active() {
    }

    public static active Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new active();
				}
                _instance.Load("active");
            }
        }
        return _instance;
    }
}
