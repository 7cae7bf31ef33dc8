/*
 * Shares one CSVReader loaded from the "endless_point" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class endless_point : CSVReader
{
	private static volatile endless_point _instance = null;
	private static readonly object lockHelper = new object();
	public endless_point() {
    }

    public static endless_point Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new endless_point();
				}
                _instance.Load("endless_point");
            }
        }
        return _instance;
    }
}
