/*
 * Shares one CSVReader loaded from the "level_10" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_10 : CSVReader
{
	private static volatile level_10 _instance = null;
	private static readonly object lockHelper = new object();
	public level_10() {
    }

    public static level_10 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_10();
				}
                _instance.Load("level_10");
            }
        }
        return _instance;
    }
}
