/*
 * Shares one CSVReader loaded from the "level_22" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_22 : CSVReader
{
	private static volatile level_22 _instance = null;
	private static readonly object lockHelper = new object();
	public level_22() {
    }

    public static level_22 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_22();
				}
                _instance.Load("level_22");
            }
        }
        return _instance;
    }
}
