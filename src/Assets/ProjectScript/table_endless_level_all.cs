/*
 * Shares one CSVReader loaded from the "endless_level_all" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class endless_level_all : CSVReader
{
	private static volatile endless_level_all _instance = null;
	private static readonly object lockHelper = new object();
	public endless_level_all() {
    }

    public static endless_level_all Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new endless_level_all();
				}
                _instance.Load("endless_level_all");
            }
        }
        return _instance;
    }
}
