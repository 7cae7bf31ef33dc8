/*
 * Shares one CSVReader loaded from the "level_19" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_19 : CSVReader
{
	private static volatile level_19 _instance = null;
	private static readonly object lockHelper = new object();
	public level_19() {
    }

    public static level_19 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_19();
				}
                _instance.Load("level_19");
            }
        }
        return _instance;
    }
}
