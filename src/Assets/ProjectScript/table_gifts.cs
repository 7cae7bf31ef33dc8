/*
 * Shares one CSVReader loaded from the "gifts" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class gifts : CSVReader
{
	private static volatile gifts _instance = null;
	private static readonly object lockHelper = new object();
	public gifts() {
    }

    public static gifts Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new gifts();
				}
                _instance.Load("gifts");
            }
        }
        return _instance;
    }
}
