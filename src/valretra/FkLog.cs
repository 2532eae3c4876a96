/*
 * Prefixes debug log lines; because of the Conditional attribute, calls and their argument
 * evaluation vanish unless FK_DEBUG is defined.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace valretra
{
    /// <summary>
    /// 記念ログ
    /// </summary>
    public static class FkLog
    {
        [Conditional("FK_DEBUG")]
        public static void print(string format, params object[] args)
        {
 	        Debug.Log("[fklog] " + string.Format(format, args));
        }
    }
}
