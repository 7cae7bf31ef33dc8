/*
 * Shares one CSVReader loaded from the "allAudio" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class allAudio : CSVReader
{
	private static volatile allAudio _instance = null;
	private static readonly object lockHelper = new object();
	public allAudio() {
    }

    public static allAudio Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new allAudio();
				}
                _instance.Load("allAudio");
            }
        }
        return _instance;
    }
}
