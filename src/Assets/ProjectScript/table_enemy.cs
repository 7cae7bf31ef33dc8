/*
 * Shares one CSVReader loaded from the "enemy" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class enemy : CSVReader
{
	private static volatile enemy _instance = null;
	private static readonly object lockHelper = new object();
	public enemy() {
    }

    public static enemy Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new enemy();
				}
                _instance.Load("enemy");
            }
        }
        return _instance;
    }
}
