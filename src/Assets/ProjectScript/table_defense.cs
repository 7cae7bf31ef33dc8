/*
 * Shares one CSVReader loaded from the "defense" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class defense : CSVReader
{
	private static volatile defense _instance = null;
	private static readonly object lockHelper = new object();
	public defense() {
    }

    public static defense Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new defense();
				}
                _instance.Load("defense");
            }
        }
        return _instance;
    }
}
