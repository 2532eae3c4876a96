/*
 * Vector3 helpers for normalizing while reporting the length, tolerance-based comparisons through
 * ValteDorUtil, squared distance, and clamping a vector's length while keeping its direction. Both
 * abs_clamp overloads depend on normalize_zc returning a length of exactly 0 for near-zero input.
 */
using UnityEngine;

namespace valtedor
{
	/// @brief Vector3を便利にするやつ.
	public static class FkVector3Util
	{
		/// @sa https://docs.unity3d.com/ja/2022.3/ScriptReference/Vector3.Normalize.html
		public static Vector3 normalize_zc(Vector3 v, out float length)
		{
			length = v.magnitude;
			if (!ValteDorUtil.near_zero(length)) {
				return v * (1.0f / length);
			}
			// Length is forced to exactly 0 so that abs_clamp can test it with ==.
			length = 0.0f;
			return Vector3.zero;
		}
		
		public static bool nearly_equal(Vector3 a, Vector3 b)
		{
			return ValteDorUtil.nearly_equal(a.x, b.x)  &&  ValteDorUtil.nearly_equal(a.y, b.y)  &&  ValteDorUtil.nearly_equal(a.z, b.z);
		}
		public static bool near_zero(Vector3 v)
		{
			return ValteDorUtil.near_zero(v.x)  &&  ValteDorUtil.near_zero(v.y)  &&  ValteDorUtil.near_zero(v.z);
		}
		/// @note ベクトルのlengthはルートを伴って高コストだが、
		///       距離判定などはルートを伴わない距離で高速に判定できる
		public static float square_distance(Vector3 a, Vector3 b)
		{
			// Compares without a square root, e.g. (1,2,2) against the origin gives 9.
			var x = a.x - b.x;
			var y = a.y - b.y;
			var z = a.z - b.z;
			return x*x + y*y + z*z;
		}
		
		// ------------------------------
		// 移動制限系1.
		public static Vector3 abs_clamp(Vector3 v, float min, float max)
		{
			float length;
			var dir = normalize_zc(v, out length);
			// Exact comparison holds because normalize_zc writes 0 for any near-zero vector.
			if (length == 0.0f) {
				return Vector3.zero;
			}
			// The max test runs first, so it wins when min > max; e.g. with min 1, max 5, length
			// 10 becomes 5, length 0.5 becomes 1, and length 3 returns v unchanged.
			if (length > max) {
				return dir * max;
			} else if (length < min) {
				return dir * min;
			}
			return v;
		}
		// 移動制限系2.
		public static Vector3 abs_clamp(Vector3 v, float max)
		{
			float length;
			var dir = normalize_zc(v, out length);
			if (length == 0.0f) {
				return Vector3.zero;
			}
			// Only caps the length, e.g. max 2 turns (3,0,4) into (1.2, 0, 1.6).
			if (length > max) {
				return dir * max;
			}
			return v;
		}
	}
}
