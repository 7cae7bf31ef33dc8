/*
 * Shares one CSVReader loaded from the "level_17" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_17 : CSVReader
{
	private static volatile level_17 _instance = null;
	private static readonly object lockHelper = new object();
	public level_17() {
    }

    public static level_17 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_17();
				}
                _instance.Load("level_17");
            }
        }
        return _instance;
    }
}
