/*
 * Shares one CSVReader loaded from the "enemy_endless" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class enemy_endless : CSVReader
{
	private static volatile enemy_endless _instance = null;
	private static readonly object lockHelper = new object();
	public enemy_endless() {
    }

    public static enemy_endless Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new enemy_endless();
				}
                _instance.Load("enemy_endless");
            }
        }
        return _instance;
    }
}
