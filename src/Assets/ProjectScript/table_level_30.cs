/*
 * Shares one CSVReader loaded from the "level_30" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_30 : CSVReader
{
	private static volatile level_30 _instance = null;
	private static readonly object lockHelper = new object();
	public level_30() {
    }

    public static level_30 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_30();
				}
                _instance.Load("level_30");
            }
        }
        return _instance;
    }
}
