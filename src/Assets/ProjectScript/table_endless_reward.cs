/*
 * Shares one CSVReader loaded from the "endless_reward" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class endless_reward : CSVReader
{
	private static volatile endless_reward _instance = null;
	private static readonly object lockHelper = new object();
	public endless_reward() {
    }

    public static endless_reward Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new endless_reward();
				}
                _instance.Load("endless_reward");
            }
        }
        return _instance;
    }
}
