/*
 * Shares one CSVReader loaded from the "level_33" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_33 : CSVReader
{
	private static volatile level_33 _instance = null;
	private static readonly object lockHelper = new object();
	public level_33() {
    }

    public static level_33 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_33();
				}
                _instance.Load("level_33");
            }
        }
        return _instance;
    }
}
