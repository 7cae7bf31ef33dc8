/*
 * Shares one CSVReader loaded from the "level_24" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_24 : CSVReader
{
	private static volatile level_24 _instance = null;
	private static readonly object lockHelper = new object();
	public level_24() {
    }

    public static level_24 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_24();
				}
                _instance.Load("level_24");
            }
        }
        return _instance;
    }
}
