/*
 * Shares one CSVReader loaded from the "boss_skill" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class boss_skill : CSVReader
{
	private static volatile boss_skill _instance = null;
	private static readonly object lockHelper = new object();
	public boss_skill() {
    }

    public static boss_skill Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new boss_skill();
				}
                _instance.Load("boss_skill");
            }
        }
        return _instance;
    }
}
