/*
 * Shares one CSVReader loaded from the "endless_level" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class endless_level : CSVReader
{
	private static volatile endless_level _instance = null;
	private static readonly object lockHelper = new object();
	public endless_level() {
    }

    public static endless_level Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new endless_level();
				}
                _instance.Load("endless_level");
            }
        }
        return _instance;
    }
}
