/*
 * Shares one CSVReader loaded from the "level_18" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_18 : CSVReader
{
	private static volatile level_18 _instance = null;
	private static readonly object lockHelper = new object();
	public level_18() {
    }

    public static level_18 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_18();
				}
                _instance.Load("level_18");
            }
        }
        return _instance;
    }
}
