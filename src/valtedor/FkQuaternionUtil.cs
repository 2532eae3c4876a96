/*
 * Provides component-wise arithmetic, rotation builders, matrix conversion and interpolation for
 * Unity Quaternion values, with x, y, z as the vector part and w as the scalar. Products use the
 * Hamilton product spelled out in the eight-float mul, which every quaternion-by-quaternion
 * overload feeds. Rotation builders take radians and halve them, since a rotation quaternion
 * stores the sine and cosine of half the angle. FkMatrixUtil delegates both matrix conversions
 * here, and exp, ln and pow support slerp2.
 */
using UnityEngine;

namespace valtedor
{
	/// @brief Quaternionを便利にするやつ.
	public static class FkQuaternionUtil
	{
		/// 足し算.
		public static Quaternion add(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(lhs.x + rhs.x,    lhs.y + rhs.y,    lhs.z + rhs.z,    lhs.w + rhs.w);
		}
		/// 引き算.
		public static Quaternion sub(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(lhs.x - rhs.x,    lhs.y - rhs.y,    lhs.z - rhs.z,    lhs.w - rhs.w);
		}
		/// 符号反転.
		public static Quaternion negative(Quaternion q)
		{
			return new Quaternion(-q.x,    -q.y,    -q.z,    -q.w);
		}
		/// かけ算.
		public static Quaternion mul(Quaternion lhs, Quaternion rhs)
		{
			// Hamilton product lhs * rhs; the order matters because the product is not
			// commutative.
			return mul(lhs.x, lhs.y, lhs.z, lhs.w,    rhs.x, rhs.y, rhs.z, rhs.w);
		}
		public static Quaternion mul(Quaternion lhs, float Bi, float Bj, float Bk, float Br)
		{
			return mul(lhs.x, lhs.y, lhs.z, lhs.w,    Bi, Bj, Bk, Br);
		}
		public static Quaternion mul(float Ai, float Aj, float Ak, float Ar,    Quaternion rhs)
		{
			return mul(Ai, Aj, Ak, Ar,    rhs.x, rhs.y, rhs.z, rhs.w);
		}
		/// <summary>
		/// A and B are (i, j, k, r) with r the scalar part; e.g. i * j: A = (1,0,0,0), B =
		/// (0,1,0,0) gives (0,0,1,0) = k.
		/// </summary>
		public static Quaternion mul(float Ai, float Aj, float Ak, float Ar,    float Bi, float Bj, float Bk, float Br)
		{
			return new Quaternion(
					Ar*Bi + Br*Ai + Aj*Bk - Ak*Bj,
					Ar*Bj + Br*Aj + Ak*Bi - Ai*Bk,
					Ar*Bk + Br*Ak + Ai*Bj - Aj*Bi,
					Ar*Br - Ai*Bi - Aj*Bj - Ak*Bk);
		}
		/// スカラー倍.
		public static Quaternion mul(Quaternion q, float s)
		{
			return new Quaternion(q.x*s,    q.y*s,    q.z*s,    q.w*s);
		}
		public static Quaternion mul(float s, Quaternion q)
		{
			return new Quaternion(q.x*s,    q.y*s,    q.z*s,    q.w*s);
		}
		/// スカラー剰.
		/// @note 分母が0だと、bullshitな値が出る.
		public static Quaternion div(Quaternion q, float s)
		{
			return mul(q, 1.0f / s);
		}
		
		/// 積和.
		public static Quaternion madd(Quaternion A, Quaternion B, float s)
		{
			// Returns A + B * s per component, without normalizing.
			return new Quaternion(
					A.x + B.x*s,
					A.y + B.y*s,
					A.z + B.z*s,
					A.w + B.w*s);
		}
		
		// ------------------------------
		// 共役.
		public static Quaternion conjugate(Quaternion q)
		{
			// Equals the inverse only for unit quaternions; see inverse for the general case.
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}
		/// ベクトルを変換.
		public static Vector3 transform(Quaternion q, Vector3 v)
		{
			// https://answers.unity.com/questions/874979/what-is-the-formula-to-rotate-a-vector3-direction.html
			// ↑これだとt倍してるので、↓に置き換え
			// https://answers.unity.com/questions/1025523/how-to-multiply-a-quaternion-with-a-vector.html
			var t = new Vector3(
				q.w * v.x + q.y * v.z - q.z * v.y,
				q.w * v.y + q.z * v.x - q.x * v.z,
				q.w * v.z + q.x * v.y - q.y * v.x);
			
			// UnityではZとYが左右反転してるので注意
			var w = -q.x * v.x -q.y * v.y -q.z * v.z;
			// X, Y, Z, W form conj(q), and (t, w) is q * (v, 0), so the return value is the vector
			// part of q v conj(q); for unit q this is a rotation, otherwise the result is also
			// scaled by |q|².
			var X = -q.x;
			var Y = -q.y;
			var Z = -q.z;
			var W = q.w;
			
			return new Vector3(
				w * X + W * t.x + t.y * Z - t.z * Y,
				w * Y + W * t.y + t.z * X - t.x * Z,
				w * Z + W * t.z + t.x * Y - t.y * X
				);
		}
		
		// ------------------------------
		// 内積.
		public static float dot(Quaternion lhs, Quaternion rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z + lhs.w * rhs.w;
		}
		// 長さ.
		public static float length(Quaternion q)
		{
			return Mathf.Sqrt(q.x*q.x    + q.y*q.y + q.z*q.z + q.w*q.w);
		}
		// 長さの二乗.
		public static float square_length(Quaternion q)
		{
			return q.x*q.x + q.y*q.y + q.z*q.z + q.w*q.w;
		}
		/// 正規化.
		/// @note bullshit対策はしていません.
		public static Quaternion normalize(Quaternion q)
		{
			float len = length(q);
			return mul(q, 1.0f / len);
		}
		/// 逆変換.
		public static Quaternion inverse(Quaternion q)
		{
			// conj(q) / |q|²; for a unit quaternion this is just the conjugate, and a zero
			// quaternion gives infinities.
			float squareLen = square_length(q);
			return mul(conjugate(q), 1.0f / squareLen);
		}
		
		// ------------------------------
		// 回転.
		// x, y, zは回転量(rad)
		public static Quaternion rotation_axis(Vector3 axis, float rot)
		{
			// axis must be unit length for a unit result; e.g. axis (0,0,1), rot = π gives
			// (0,0,1,0).
			float sin = Mathf.Sin(rot * 0.5f);
			return new Quaternion(axis.x*sin,   axis.y*sin,   axis.z*sin, Mathf.Cos(rot * 0.5f));
		}
		public static Quaternion rotation_x(float rot)  // pitch
		{
			return new Quaternion(Mathf.Sin(rot * 0.5f), 0, 0, Mathf.Cos(rot * 0.5f));
		}
		public static Quaternion rotation_y(float rot)  // yaw
		{
			return new Quaternion(0, Mathf.Sin(rot * 0.5f), 0, Mathf.Cos(rot * 0.5f));
		}
		public static Quaternion rotation_z(float rot)  // roll
		{
			return new Quaternion(0, 0, Mathf.Sin(rot * 0.5f), Mathf.Cos(rot * 0.5f));
		}
		public static Quaternion rotation_xyz(float x, float y, float z)
		{
			// Halved angles, then the expansion of rotation_z(z) * rotation_y(y) * rotation_x(x):
			// x0y1, x1y0, nx0y0, x1y1 are the x, y, z, w parts of rotation_y * rotation_x,
			// matching FkMatrixUtil.rotation_xyz.
			x *= 0.5f;
			y *= 0.5f;
			z *= 0.5f;
			float x0 = Mathf.Sin(x);
			float x1 = Mathf.Cos(x);
			float y0 = Mathf.Sin(y);
			float y1 = Mathf.Cos(y);
			float z0 = Mathf.Sin(z);
			float z1 = Mathf.Cos(z);
			
			float x0y1 = x0 * y1;
			float x1y0 = x1 * y0;
			float nx0y0 = -x0 * y0;
			float x1y1 = x1 * y1;
			
			return new Quaternion(
				 -x1y0*z0 + x0y1*z1,
				 x0y1 *z0 + x1y0*z1,
				 x1y1 *z0 + nx0y0*z1,
				 -nx0y0*z0 + x1y1*z1);
		}
		// 球面回転.
		public static Quaternion rotation_yaw_pitch_roll(float yaw, float pitch, float roll)
		{
			yaw   *= 0.5f;
			pitch *= 0.5f;
			roll  *= 0.5f;
			// Unlike rotation_xyz, x0/y0/z0 are cosines and x1/y1/z1 are sines here.
			float x0 = Mathf.Cos(yaw);
			float x1 = Mathf.Sin(yaw);
			float y0 = Mathf.Cos(pitch);
			float y1 = Mathf.Sin(pitch);
			float z0 = Mathf.Cos(roll);
			float z1 = Mathf.Sin(roll);
			
			float z0y0 = z0 * y0;
			float z1y1 = z1 * y1;
			float z1y0 = z1 * y0;
			float z0y1 = z0 * y1;
			
			return new Quaternion(
				-z1y0*x1 + z0y1*x0,
				 z0y0*x1 + z1y1*x0,
				 z0y1*x1 + z1y0*x0,
				-z1y1*x1 + z0y0*x0);
		}
		
		// ------------------------------
		// 行列変換.
		/// Matrixからクォータニオンを作成
		public static Quaternion from_matrix(Matrix4x4 M)
		{
			// t includes m33, so for a rotation matrix with m33 = 1 it equals 4w²; t >= 1 means w
			// >= 0.5, which keeps 0.25 / pm bounded. Identity gives t = 4, pm = 1 and (0,0,0,1).
			float t = M.m00 + M.m11 + M.m22 + M.m33;
			if (t >= 1.0f) {
				float pm = Mathf.Sqrt(t) * 0.5f;
				float P = 0.25f / pm;
				float x = (M.m21 - M.m12) * P;
				float y = (M.m02 - M.m20) * P;
				float z = (M.m10 - M.m01) * P;
				return new Quaternion(x, y, z, pm);
			}
			// Otherwise the divisor is the largest of x, y, z, chosen from the biggest diagonal
			// entry; (ni, nj, nk) stays a cyclic order of 0, 1, 2 so the off-diagonal signs hold,
			// and the +1 stands for m33.
			int ni = 0, nj = 1, nk = 2;
			if (M[0,0] < M[1,1]) { ni = 1; nj = 2; nk = 0; }
			if (M[ni,ni] < M[2,2]) { ni = 2; nj = 0; nk = 1; }
			Quaternion Q; Q = new Quaternion();
			Q[ni] = Mathf.Sqrt(M[ni,ni] - M[nj,nj] - M[nk,nk] + 1.0f) * 0.5f;
			float p = 0.25f / Q[ni];
			Q[nj] = (M[nj,ni] + M[ni,nj]) * p;
			Q[nk] = (M[nk,ni] + M[ni,nk]) * p;
			Q[3]  = (M[nk,nj] - M[nj,nk]) * p;
			return Q;
		}
		/// クォータニオンからMatrixを作る.
		public static Matrix4x4 to_matrix(Quaternion q)
		{
			// Valid only for unit q; e.g. q = (0,0,√½,√½) gives m01 = -1, m10 = 1, matching
			// FkMatrixUtil.rotation_z(π/2).
			var x = q.x;
			var y = q.y;
			var z = q.z;
			var w = q.w;
			return FkMatrixUtil.ctor(
				1.0f - 2.0f*(y*y + z*z),       2.0f*(x*y - z*w),        2.0f*(x*z + y*w),   0,
				2.0f*(x*y + z*w),              1.0f - 2.0f*(x*x + z*z), 2.0f*(y*z - x*w),   0,
				2.0f*(x*z - y*w),              2.0f*(x*w + z*y),        1.0f - 2.0f*(x*x + y*y), 0,
				0,                             0,                       0,                  1);
		}
		
		// ------------------------------
		/// 回転軸から計算
		/// 任意の単位ベクトルをfromからtoへ回す回転軸を求める
		/// @note 180度の場合はQuaternion.identityが返る
		public static Quaternion rotation_arc(Vector3 from, Vector3 to)
		{
			var a = Vector3.Dot(from, to);
			if (ValteDorUtil.near_zero(1.0f + a)) {
				// この判定しないと 1 + a = 0が分母に来ることになる
				return Quaternion.identity;
			}
			// Both inputs are assumed unit: from × to = sinθ·n and s = 2cos(θ/2), so axis / s =
			// sin(θ/2)·n and w = cos(θ/2). For from = to, a = 1, s = 2 and the result is the
			// identity.
			var s = Mathf.Sqrt(2 * (1.0f + a));
			var axis = Vector3.Cross(from, to);
			var s1 = 1.0f / s;
			return new Quaternion(axis.x * s1, axis.y * s1, axis.z * s1, 0.5f * s);
		}

		// ------------------------------
		// 線形補完.
		/// @brief 線形補完.
		/// @param t [0, 1]
		public static Quaternion lerp(Quaternion lhs, Quaternion rhs, float t)
		{
			// Per component and not normalized; t outside [0, 1] extrapolates.
			return new Quaternion(
				lhs.x + (rhs.x - lhs.x) * t,
				lhs.y + (rhs.y - lhs.y) * t,
				lhs.z + (rhs.z - lhs.z) * t,
				lhs.w + (rhs.w - lhs.w) * t
				);
		}
		
		/// @brief 線形補完とクォータニオンの正規化をして補完.
		/// @param t [0, 1]
		public static Quaternion lerp_a(Quaternion lhs, Quaternion rhs, float t)
		{
			// q and -q are the same rotation, so flipping rhs when the dot is negative takes the
			// shorter arc.
			if (dot(lhs, rhs) < 0) {
				rhs = negative(rhs);
			}
			return normalize(lerp(lhs, rhs, t));
		}
		
		/// 球面線形補完.
		/// @param t [0, 1]
		public static Quaternion slerp(Quaternion lhs, Quaternion rhs, float t)
		{
			var d = dot(lhs, rhs);
			if (d < 0) {
				rhs = negative(rhs);
				d = -d;
			}
			// After the flip, for unit inputs d lies in [0, 1] and t0 is half the relative
			// rotation angle.
			var t0 = Mathf.Acos(d);
			
			// sub becomes conj(lhs) * rhs, the relative rotation; with w cleared its length is sin
			// t0. Its axis is then rescaled to sin(t·t0) and w set to cos(t·t0), and lhs * sub
			// applies that fraction. Near-zero length means the inputs match, so lhs is returned.
			var sub = conjugate(lhs);
			sub *= rhs;
			sub.w = 0.0f;
			var mag = length(sub);
			if (!ValteDorUtil.near_zero(mag)) {
				float cosv = Mathf.Cos(t * t0);
				float sinv = Mathf.Sin(t * t0) / mag;
				sub.x *= sinv;
				sub.y *= sinv;
				sub.z *= sinv;
				sub.w = cosv;
				return lhs * sub;
			}
			return lhs;
		}
		
		// ------------------------------
		/// axis-angleに局所座標系を与えると、グローバル座標系に変換される
		public static Quaternion exp(Quaternion q)
		{
			// w is ignored and (x, y, z) is treated as v: the result is (sin|v|/|v|·v, cos|v|),
			// e.g. (0,0,π/4,0) gives rotation_z(π/2); a near-zero v gives the identity.
			var t = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
			if (!ValteDorUtil.near_zero(t)) {
				var et = Mathf.Sin(t) / t;
				return new Quaternion(q.x * et,  q.y * et,  q.z * et,  Mathf.Cos(t));
			}
			return Quaternion.identity;
		}
		
		/// exp^(-1)
		public static Quaternion ln(Quaternion q)
		{
			var length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
			// Atan2(length, w) is the half angle in [0, π]; the result is a pure quaternion, the
			// inverse of exp for unit q, and the identity maps to zero.
			var t = ValteDorUtil.near_zero(length) ? 0.0f : Mathf.Atan2(length, q.w) / length;
			return new Quaternion(q.x * t,  q.y * t,  q.z * t,  0);
		}
		
		/// 累乗
		public static Quaternion pow(Quaternion q, float t)
		{
			// For unit q = (sinθ·n, cosθ) this gives (sin tθ·n, cos tθ), e.g. t = 0.5 halves the
			// rotation; a near-zero vector part gives the identity.
			var length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
			if (!ValteDorUtil.near_zero(length)) {
				var theta = Mathf.Atan2(length, q.w);
				var m = Mathf.Sin(theta * t) / length;
				var w = Mathf.Cos(theta * t);
				return new Quaternion(q.x*m,  q.y*m,  q.z*m,  w);
			}
			return Quaternion.identity;
		}
		
		/// don't optimize
		public static Quaternion slerp2(Quaternion A, Quaternion B, float t)
		{
			if (dot(A, B) < 0) {
				B = negative(B);
			}
			// A * (conj(A)·B)^t, with the conjugate standing in for the inverse of a unit A; t = 0
			// gives A and t = 1 gives B.
			var sub = conjugate(A) * B;
			return A * pow(sub, t);
		}
	}
}
