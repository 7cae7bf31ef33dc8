/*
 * Shares one CSVReader loaded from the "hero" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class hero : CSVReader
{
	private static volatile hero _instance = null;
	private static readonly object lockHelper = new object();
	public hero() {
    }

    public static hero Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new hero();
				}
                _instance.Load("hero");
            }
        }
        return _instance;
    }
}
