/*
 * Shares one CSVReader loaded from the "level_15" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_15 : CSVReader
{
	private static volatile level_15 _instance = null;
	private static readonly object lockHelper = new object();
	public level_15() {
    }

    public static level_15 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_15();
				}
                _instance.Load("level_15");
            }
        }
        return _instance;
    }
}
