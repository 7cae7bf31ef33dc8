/*
 * Returns one shared reward reader; on first use Instance locks, creates it and loads "reward"
 * through the inherited Load.
 */
using UnityEngine;
public class reward : CSVReader
{
	private static volatile reward _instance = null;
	private static readonly object lockHelper = new object();
	public reward() {
    }

    public static reward Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new reward();
				}
                _instance.Load("reward");
            }
        }
        return _instance;
    }
}
