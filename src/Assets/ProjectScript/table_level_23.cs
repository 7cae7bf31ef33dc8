/*
 * Shares one CSVReader loaded from the "level_23" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_23 : CSVReader
{
	private static volatile level_23 _instance = null;
	private static readonly object lockHelper = new object();
	public level_23() {
    }

    public static level_23 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_23();
				}
                _instance.Load("level_23");
            }
        }
        return _instance;
    }
}
