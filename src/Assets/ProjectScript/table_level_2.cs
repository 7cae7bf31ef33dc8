/*
 * Shares one CSVReader loaded from the "level_2" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_2 : CSVReader
{
	private static volatile level_2 _instance = null;
	private static readonly object lockHelper = new object();
	public level_2() {
    }

    public static level_2 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_2();
				}
                _instance.Load("level_2");
            }
        }
        return _instance;
    }
}
