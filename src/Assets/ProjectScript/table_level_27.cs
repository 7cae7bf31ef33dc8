/*
 * Shares one CSVReader loaded from the "level_27" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_27 : CSVReader
{
	private static volatile level_27 _instance = null;
	private static readonly object lockHelper = new object();
	public level_27() {
    }

    public static level_27 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_27();
				}
                _instance.Load("level_27");
            }
        }
        return _instance;
    }
}
