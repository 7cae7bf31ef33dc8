/*
 * Shares one CSVReader loaded from the "level_13" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_13 : CSVReader
{
	private static volatile level_13 _instance = null;
	private static readonly object lockHelper = new object();
	public level_13() {
    }

    public static level_13 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_13();
				}
                _instance.Load("level_13");
            }
        }
        return _instance;
    }
}
