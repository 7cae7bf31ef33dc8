/*
 * Shares one CSVReader loaded from the "level_14" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_14 : CSVReader
{
	private static volatile level_14 _instance = null;
	private static readonly object lockHelper = new object();
	public level_14() {
    }

    public static level_14 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_14();
				}
                _instance.Load("level_14");
            }
        }
        return _instance;
    }
}
