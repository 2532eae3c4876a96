/*
 * Stores one cat's spawn tables, with 24 hourly, 7 day-of-week and 8 elapsed-time entries, and
 * turns the current time into a spawn probability. It multiplies one entry from each table,
 * reading each entry as a percentage. Before the lookup, any non-negative ui.DebugUI force values
 * replace the hour, day or elapsed bucket.
 */
using System;
using UnityEngine;

namespace galdelio.data {
    public class CatGameObjDef {
        public CatGameObjDef() {
            timeTable = new float[24];
            dayOfWeekTable = new float[7];
            elapsedTable = new float[8];
        }
        
        public string key { get; set; }
        public string spriteDir { get; set; }
        public float[] timeTable { get; set; }
        public float[] dayOfWeekTable { get; set; }
        public float[] elapsedTable { get; set; }

        /** 出現確率を求める */
        public float get_spawn_probability(DateTime timeNow, int elapsedMinutes) {
            int hour = Mathf.Clamp(timeNow.Hour, 0, 24);
            int dow = (int)timeNow.DayOfWeek;
            // Elapsed minutes are grouped into 10-minute buckets, so 35 minutes gives bucket 3.
            // The clamp below sends 70 minutes or more to the last bucket, 7.
            int elapsed = elapsedMinutes / 10;

            if(ui.DebugUI.forceHour >= 0) {
                hour = ui.DebugUI.forceHour;
            }

            if(ui.DebugUI.forceElapsed >= 0) {
                elapsed = ui.DebugUI.forceElapsed;
            }

            if(ui.DebugUI.forceDOW >= 0) {
                dow = ui.DebugUI.forceDOW;
            }

            // Only the elapsed bucket is clamped here, so forced hour and day values must already
            // be valid table indices.
            elapsed = Mathf.Clamp(elapsed, 0, elapsedTable.Length - 1);
            return get_spawn_probability(hour, dow, elapsed);
        }
        
        /** 出現確率を求める */
        public float get_spawn_probability(int hour, int dow, int elapsed) {
            // Example: 50, 80 and 100 percent give 0.5 × 0.8 × 1.0 = 0.4.
            return ((timeTable[hour] * 0.01f) * (dayOfWeekTable[dow] * 0.01f) * (elapsedTable[elapsed] * 0.01f));
        }
    }
}
