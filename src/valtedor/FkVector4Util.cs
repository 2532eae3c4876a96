/*
 * Vector4 helpers for normalizing while reporting the length, tolerance-based comparisons through
 * ValteDorUtil, and squared distance over all four components.
 */
using UnityEngine;

namespace valtedor
{
	/// @brief Vector4を便利にするやつ.
	public static class FkVector4Util
	{
		/// @sa https://docs.unity3d.com/ja/2022.3/ScriptReference/Vector4.Normalize.html
		public static Vector4 normalize_zc(Vector4 v, out float length)
		{
			// magnitude covers w too, so (1,1,1,1) has length 2 and normalizes to (0.5, 0.5, 0.5,
			// 0.5).
			length = v.magnitude;
			if (!ValteDorUtil.near_zero(length)) {
				return v * (1.0f / length);
			}
			// Length is forced to exactly 0 for near-zero input, matching the Vector2 and Vector3
			// versions.
			length = 0.0f;
			return Vector4.zero;
		}
		
		public static bool nearly_equal(Vector4 a, Vector4 b)
		{
			return ValteDorUtil.nearly_equal(a.x, b.x)  &&  ValteDorUtil.nearly_equal(a.y, b.y)  &&  ValteDorUtil.nearly_equal(a.z, b.z)  &&  ValteDorUtil.nearly_equal(a.w, b.w);
		}
		public static bool near_zero(Vector4 v)
		{
			return ValteDorUtil.near_zero(v.x)  &&  ValteDorUtil.near_zero(v.y)  &&  ValteDorUtil.near_zero(v.z)  &&  ValteDorUtil.near_zero(v.w);
		}
		/// @note ベクトルのlengthはルートを伴って高コストだが、
		///       距離判定などはルートを伴わない距離で高速に判定できる
		public static float square_distance(Vector4 a, Vector4 b)
		{
			var x = a.x - b.x;
			var y = a.y - b.y;
			var z = a.z - b.z;
			var w = a.w - b.w;
			// All four differences count, e.g. (1,1,1,1) against zero gives 4.
			return x*x + y*y + z*z + w*w;
		}
	}
}
