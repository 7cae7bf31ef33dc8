/*
 * Shares one CSVReader loaded from the "level_21" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_21 : CSVReader
{
	private static volatile level_21 _instance = null;
	private static readonly object lockHelper = new object();
	public level_21() {
    }

    public static level_21 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_21();
				}
                _instance.Load("level_21");
            }
        }
        return _instance;
    }
}
