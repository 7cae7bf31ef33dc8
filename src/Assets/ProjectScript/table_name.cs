/*
 * Lazily builds one name reader under a lock and calls the inherited Load with "name"; calls after
 * that return the stored instance.
 */
using UnityEngine;
public class name : CSVReader
{
	private static volatile name _instance = null;
	private static readonly object lockHelper = new object();
	public name() {
    }

    public static name Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new name();
				}
                _instance.Load("name");
            }
        }
        return _instance;
    }
}
