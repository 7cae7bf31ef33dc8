/*
 * Holds one ranking_list reader, created lazily under a lock in Instance, which also passes
 * "ranking_list" to the inherited Load; afterwards the cached reader is returned.
 */
using UnityEngine;
public class ranking_list : CSVReader
{
	private static volatile ranking_list _instance = null;
	private static readonly object lockHelper = new object();
	public ranking_list() {
    }

    public static ranking_list Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new ranking_list();
				}
                _instance.Load("ranking_list");
            }
        }
        return _instance;
    }
}
