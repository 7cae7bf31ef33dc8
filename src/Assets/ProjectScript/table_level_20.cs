/*
 * Shares one CSVReader loaded from the "level_20" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_20 : CSVReader
{
	private static volatile level_20 _instance = null;
	private static readonly object lockHelper = new object();
	public level_20() {
    }

    public static level_20 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_20();
				}
                _instance.Load("level_20");
            }
        }
        return _instance;
    }
}
