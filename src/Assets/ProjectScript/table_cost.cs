/*
 * Shares one CSVReader loaded from the "cost" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class cost : CSVReader
{
	private static volatile cost _instance = null;
	private static readonly object lockHelper = new object();
	public cost() {
    }

    public static cost Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new cost();
				}
                _instance.Load("cost");
            }
        }
        return _instance;
    }
}
