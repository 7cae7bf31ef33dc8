/*
 * Shares one CSVReader loaded from the "level_31" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_31 : CSVReader
{
	private static volatile level_31 _instance = null;
	private static readonly object lockHelper = new object();
	public level_31() {
    }

    public static level_31 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_31();
				}
                _instance.Load("level_31");
            }
        }
        return _instance;
    }
}
