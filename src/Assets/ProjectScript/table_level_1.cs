/*
 * Shares one CSVReader loaded from the "level_1" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_1 : CSVReader
{
	private static volatile level_1 _instance = null;
	private static readonly object lockHelper = new object();
	public level_1() {
    }

    public static level_1 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_1();
				}
                _instance.Load("level_1");
            }
        }
        return _instance;
    }
}
