/*
 * Shares one CSVReader loaded from the "Factory_7" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class Factory_7 : CSVReader
{
	private static volatile Factory_7 _instance = null;
	private static readonly object lockHelper = new object();
	public Factory_7() {
    }

    public static Factory_7 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new Factory_7();
				}
                _instance.Load("Factory_7");
            }
        }
        return _instance;
    }
}
