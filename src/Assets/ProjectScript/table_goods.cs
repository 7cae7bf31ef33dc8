/*
 * Shares one CSVReader loaded from the "goods" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class goods : CSVReader
{
	private static volatile goods _instance = null;
	private static readonly object lockHelper = new object();
	public goods() {
    }

    public static goods Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new goods();
				}
                _instance.Load("goods");
            }
        }
        return _instance;
    }
}
