/*
 * Shares one CSVReader loaded from the "level" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level : CSVReader
{
	private static volatile level _instance = null;
	private static readonly object lockHelper = new object();
	public level() {
    }

    public static level Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level();
				}
                _instance.Load("level");
            }
        }
        return _instance;
    }
}
