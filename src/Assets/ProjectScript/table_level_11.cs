/*
 * Shares one CSVReader loaded from the "level_11" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_11 : CSVReader
{
	private static volatile level_11 _instance = null;
	private static readonly object lockHelper = new object();
	public level_11() {
    }

    public static level_11 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_11();
				}
                _instance.Load("level_11");
            }
        }
        return _instance;
    }
}
