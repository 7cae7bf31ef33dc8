/*
 * Shares one CSVReader loaded from the "level_28" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_28 : CSVReader
{
	private static volatile level_28 _instance = null;
	private static readonly object lockHelper = new object();
	public level_28() {
    }

    public static level_28 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_28();
				}
                _instance.Load("level_28");
            }
        }
        return _instance;
    }
}
