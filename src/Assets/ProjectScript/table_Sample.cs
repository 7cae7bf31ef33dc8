/*
 * Keeps one lazily created Sample reader; Instance builds it under a lock and hands "Sample" to
 * the inherited Load before returning it.
 */
using UnityEngine;
public class Sample : CSVReader
{
	private static volatile Sample _instance = null;
	private static readonly object lockHelper = new object();
	public Sample() {
    }

    public static Sample Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new Sample();
				}
                _instance.Load("Sample");
            }
        }
        return _instance;
    }
}
