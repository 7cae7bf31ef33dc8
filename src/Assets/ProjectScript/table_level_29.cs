/*
 * Shares one CSVReader loaded from the "level_29" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_29 : CSVReader
{
	private static volatile level_29 _instance = null;
	private static readonly object lockHelper = new object();
	public level_29() {
    }

    public static level_29 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_29();
				}
                _instance.Load("level_29");
            }
        }
        return _instance;
    }
}
