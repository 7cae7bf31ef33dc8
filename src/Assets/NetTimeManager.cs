/*
 * Exposes one eagerly created shared instance that carries a public DateTime field for network
 * time.
 */
using System;
using UnityEngine;

public class NetTimeManager 
{
    public DateTime m_netTime;


    private static NetTimeManager m_instance = new NetTimeManager();

    public static NetTimeManager Instance
    {
        get { return m_instance; }
    }

}
