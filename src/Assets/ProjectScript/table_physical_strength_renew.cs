/*
 * Gives a single physical_strength_renew reader; the first Instance call creates it under a lock
 * and hands "physical_strength_renew" to the inherited Load, while later calls return the stored
 * instance without locking.
 */
using UnityEngine;
public class physical_strength_renew : CSVReader
{
	private static volatile physical_strength_renew _instance = null;
	private static readonly object lockHelper = new object();
	public physical_strength_renew() {
    }

    public static physical_strength_renew Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new physical_strength_renew();
				}
                _instance.Load("physical_strength_renew");
            }
        }
        return _instance;
    }
}
