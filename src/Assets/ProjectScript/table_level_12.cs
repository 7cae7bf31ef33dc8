/*
 * Shares one CSVReader loaded from the "level_12" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_12 : CSVReader
{
	private static volatile level_12 _instance = null;
	private static readonly object lockHelper = new object();
	public level_12() {
    }

    public static level_12 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_12();
				}
                _instance.Load("level_12");
            }
        }
        return _instance;
    }
}
