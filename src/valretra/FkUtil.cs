/*
 * Holds general helpers: swapping two variables, inclusive range tests, an in-place shuffle that
 * uses Unity's random generator, taking a regex's first group, and converting DateTime to a long
 * key and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace valretra
{
    /// <summary>
    /// 色々な便利関数置き場
    /// </summary>
    public static class FkUtil
    {
        /// <summary>
        /// 変数の交換
        /// </summary>
        public static void swap<T>(ref T a, ref T b)
        {
            var tmp = a;
            a = b;
            b = tmp;
        }

        /// <summary>
        /// 値がmin～maxの範囲に収まっているか？
        /// </summary>
        public static bool in_range<T>(T value, T min, T max)
            where T : IComparable
        {
            // Both bounds are inclusive.
            return value.CompareTo(min) >= 0
                && value.CompareTo(max) <= 0;
        }

        public static void random_shuffle<T>(this IList<T> list)
        {
            // Fisher–Yates shuffle: the int overload of Random.Range excludes its upper bound, so
            // j is picked from 0 to i inclusive.
            for (int i = list.Count - 1; i > 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);

                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }

        /// <summary>
        /// 検索ヒットした内容の先頭グループを返す
        /// </summary>
        public static string get_match_single_group(string pattern, string text)
        {
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(text);

            // Returns group 1 of the first match only; no match or a pattern without groups yields
            // an empty string.
            if (matches.Count > 0 && matches[0].Groups.Count > 1)
                return matches[0].Groups[1].Value;

            return string.Empty;
        }

        /// <summary>
        /// DateTime型のデータからシリアルな一意キーを生成する。
        /// </summary>
        public static long date_time_to_serial(DateTime dateTime)
        {
            const long BITS = 0x3fffffffffffffff;
            // ToBinary keeps the DateTime kind in the top two bits; masking them off leaves only
            // the tick part as the key.
            return dateTime.ToBinary() & BITS;
        }

        /// <summary>
        /// 一意キーからDateTimeを逆算する。
        /// </summary>
        public static DateTime serial_to_date_time(long serial)
        {
            // With those bits cleared, FromBinary reads the value as unspecified kind, and it is
            // then labelled UTC.
            return DateTime.SpecifyKind(DateTime.FromBinary(serial), DateTimeKind.Utc);
        }
    }
}
