/*
 * Shares one CSVReader loaded from the "level_25" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_25 : CSVReader
{
	private static volatile level_25 _instance = null;
	private static readonly object lockHelper = new object();
	public level_25() {
    }

    public static level_25 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_25();
				}
                _instance.Load("level_25");
            }
        }
        return _instance;
    }
}
