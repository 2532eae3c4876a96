/*
 * Provides float helpers for games: tolerance comparisons, clamping by magnitude, interpolation, a
 * spring-like smoothing step, angle wrapping, and normally distributed random numbers built on
 * Unity's random generator.
 */
using UnityEngine;

namespace valtedor
{
    /// <summary>
    /// まほうつかいのための数学ユーティリティ
    /// </summary>
    public static class ValteDorUtil
    {
        private const float EPSILON = 0.00005f;

        public static bool near_zero(float value) { return Mathf.Abs(value) <= EPSILON; }
        public static bool nearly_equal(float lhs, float rhs) { return near_zero(lhs - rhs); }
        public static bool nearly_equal_relative(float lhs, float rhs) {
            // The tolerance scales with the larger magnitude but never drops below EPSILON; 1000
            // and 1000.04 compare equal because the limit there is 0.05.
            return Mathf.Abs(lhs - rhs) <= EPSILON * Mathf.Max(1f, Mathf.Max(
                Mathf.Abs(lhs),
                Mathf.Abs(rhs)));
        }

        public static T clamp<T>(T value, T min, T max)
            where T : System.IComparable
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;

            return value;
        }

        public static float abs_clamp(float value, float min, float max)
        {
            var abs_value = clamp(Mathf.Abs(value), min, max);
            // Mathf.Sign returns 1 for 0, so zero stays non-negative. For example, abs_clamp(-950,
            // 0, 800) gives -800.
            return (Mathf.Sign(value) >= 0f) ? abs_value : -abs_value;
        }

        /// <summary>
        /// 値valueをクランプ。正負両方からみた時の、(0,0) ～ (max,max)の範囲にクランプします。
        /// </summary>
        public static float abs_clamp(float value, float max)
        {
            return abs_clamp(value, 0f, max);
        }

        /// <summary>
        /// 線形補間
        /// </summary>
        public static float lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// xをyへ滑らかに近づけ(止まる直前に最も値の変化量が減る)、結果を返す
        /// </summary>
        /// <param name="limitV">速度の上限。0ならば制限なし。</param>
        public static float smooth_step(float x, float y, ref float v, float k, float dt, float limitV=0f)
        {
            // This is the closed form of a critically damped spring with rate k: x follows y +
            // (diff + (v + k·diff)·dt)·e^(−k·dt), and v gets the matching derivative.
            var diff = x - y;

            var exp_k_dt = Mathf.Exp(-k * dt);
            var extra = (v + diff * k) * dt;

            var dl = (diff + extra) * exp_k_dt - diff;

            // limit to velocity(0.0f means no limit.)
            if (limitV > 0f)
            dl = abs_clamp(dl, 0f, limitV * dt);

            x = y + diff + dl;
            v = (v - extra * k) * exp_k_dt;

            // limit to velocity(0.0f means no limit.)
            if (limitV > 0f)
                v = abs_clamp(v, 0f, limitV);

            return x;
        }

        /// <summary>
        /// 角度を+180～-180度の範囲に丸める。
        /// </summary>
        public static float round_degree(float deg)
        {
            // The % operator keeps the sign of deg, so 370 gives 10, 540 gives 180, and -190 gives
            // 170.
            deg %= 360f;
            if (deg > 180f)
                return deg - 360f;

            if (deg < -180f)
                return 360f + deg;

            return deg;
        }

        /// <summary>
        /// 絶対値で比較する。
        /// abs(lhs) < abs(rhs)なら-1、abs(lhs) > abs(rhs)なら1、等しければ0を返す。
        /// </summary>
        public static int abs_compare(float lhs, float rhs)
        {
            lhs = Mathf.Abs(lhs);
            rhs = Mathf.Abs(rhs);

            if (lhs < rhs) return -1; if (lhs > rhs) return 1;
            return 0;
        }

        /// <summary>
        /// Box-Muller method
        /// </summary>
        public static float random_box_muller()
        {
            const float eta = 0.00001f;
            // The lower bound eta keeps Log away from zero, so the square root stays finite.
            float rand_1 = UnityEngine.Random.Range(eta, 1f);
            float rand_2 = UnityEngine.Random.Range(eta, 1f);

            // Uses only the sine branch of the transform, giving one sample with mean 0 and
            // standard deviation 1.
            return Mathf.Sqrt(-2f * Mathf.Log(rand_1))
                * Mathf.Sin(Mathf.PI * 2f * rand_2);
        }
        public static float random_normal(float mean, float sd)
        {
            return sd * random_box_muller() + mean;
        }
        public static float random_normal_clamp(float mean, float sd, float min, float max)
        {
            // The normal sample is clamped into the range min to max.
            return clamp(random_normal(mean, sd), min, max);
        }
    }
}
