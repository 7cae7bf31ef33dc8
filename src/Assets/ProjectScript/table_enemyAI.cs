/*
 * Shares one CSVReader loaded from the "enemyAI" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class enemyAI : CSVReader
{
	private static volatile enemyAI _instance = null;
	private static readonly object lockHelper = new object();
	public enemyAI() {
    }

    public static enemyAI Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new enemyAI();
				}
                _instance.Load("enemyAI");
            }
        }
        return _instance;
    }
}
