/*
 * Shares one CSVReader loaded from the "level_3" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_3 : CSVReader
{
	private static volatile level_3 _instance = null;
	private static readonly object lockHelper = new object();
	public level_3() {
    }

    public static level_3 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_3();
				}
                _instance.Load("level_3");
            }
        }
        return _instance;
    }
}
