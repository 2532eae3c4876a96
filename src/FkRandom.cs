/*
 * Gives each thread its own lazily created System.Random, because the backing field is
 * thread-static.
 */
using System;

/// <summary>
/// FkRandom.instance.Next();
/// </summary>
public static class FkRandom
{
    [ThreadStatic]
    private static Random m_random;
    public static Random instance
    {
        get { return m_random ?? (m_random = new Random()); }
    }    
}
