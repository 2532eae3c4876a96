/*
 * Vector2 helpers for normalizing while reporting the length, tolerance-based comparisons through
 * ValteDorUtil, and squared distance.
 */
using UnityEngine;

namespace valtedor
{
	/// @brief Vector2を便利にするやつ.
	public static class FkVector2Util
	{
		/// @sa https://docs.unity3d.com/ja/2022.3/ScriptReference/Vector2.Normalize.html
		public static Vector2 normalize_zc(Vector2 v, out float length)
		{
			length = v.magnitude;
			if (!ValteDorUtil.near_zero(length)) {
				return v * (1.0f / length);
			}
			// Length is reset to exactly 0 for a near-zero vector, so callers can test it with ==
			// 0.
			length = 0.0f;
			return Vector2.zero;
		}
		
		public static bool nearly_equal(Vector2 a, Vector2 b)
		{
			return ValteDorUtil.nearly_equal(a.x, b.x)  &&  ValteDorUtil.nearly_equal(a.y, b.y);
		}
		public static bool near_zero(Vector4 v)
		{
			return ValteDorUtil.near_zero(v.x)  &&  ValteDorUtil.near_zero(v.y);
		}
		/// @note ベクトルのlengthはルートを伴って高コストだが、
		///       距離判定などはルートを伴わない距離で高速に判定できる
		public static float square_distance(Vector2 a, Vector2 b)
		{
			// Compares without a square root, e.g. (0,0) and (3,4) give 25.
			var x = a.x - b.x;
			var y = a.y - b.y;
			return x*x + y*y;
		}
	}
}
