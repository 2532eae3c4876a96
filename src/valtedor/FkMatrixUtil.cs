/*
 * Builds Unity Matrix4x4 values for scaling, translation, rotations, frustum, perspective and
 * orthographic projections, basis changes and look-at frames, and adds entrywise arithmetic, a
 * determinant and a rigid-transform inverse. Every builder goes through ctor, so each argument
 * list reads as the matrix written out row by row. Translations sit in the fourth column (m03,
 * m13, m23), so points are column vectors with w = 1 multiplied on the right. Quaternion
 * conversion is handed to FkQuaternionUtil, whose to_matrix calls back into ctor here.
 */
using UnityEngine;

namespace valtedor
{
	/// @brief Matrix4x4を便利にするやつ.
	public static class FkMatrixUtil
	{
		/// <summary>
		/// mRC means row R, column C, and the initializer sets each named field, so call sites
		/// never depend on Unity's internal storage order.
		/// </summary>
		public static Matrix4x4 ctor(float m00, float m01, float m02, float m03,
		                             float m10, float m11, float m12, float m13,
		                             float m20, float m21, float m22, float m23,
		                             float m30, float m31, float m32, float m33)
		{
			return new Matrix4x4 {
				m00 = m00, m01 = m01, m02 = m02, m03 = m03,
				m10 = m10, m11 = m11, m12 = m12, m13 = m13,
				m20 = m20, m21 = m21, m22 = m22, m23 = m23,
				m30 = m30, m31 = m31, m32 = m32, m33 = m33,
			};
		}
		
		// ------------------------------------------------------------
		// statics
		// ------------------------------------------------------------
		public static Matrix4x4 scaling(Vector3 scale)
		{
			return scaling(scale.x, scale.y, scale.z);
		}
		/// <summary>
		/// Pure diagonal scale with m33 kept at 1; a zero factor makes the matrix singular, e.g.
		/// scaling(2, 0, 1) flattens y and its determinant is 0.
		/// </summary>
		public static Matrix4x4 scaling(float x, float y, float z)
		{
			return ctor(
				x, 0, 0, 0,
				0, y, 0, 0,
				0, 0, z, 0,
				0, 0, 0, 1
				);
		}
		public static Matrix4x4 translation(Vector3 trans)
		{
			return translation(trans.x, trans.y, trans.z);
		}
		/// <summary>
		/// Offsets go in the last column, so a point (px, py, pz, 1) gains (x, y, z), while a
		/// direction with w = 0 passes through unchanged.
		/// </summary>
		public static Matrix4x4 translation(float x, float y, float z)
		{
			return ctor(1, 0, 0, x,
			            0, 1, 0, y,
			            0, 0, 1, z,
			            0, 0, 0, 1);
		}
		/// <summary>
		/// Angle is in radians because Mathf.Sin/Cos take radians; positive angles turn y toward z,
		/// e.g. x = π/2 maps (0,1,0) to (0,0,1).
		/// </summary>
		public static Matrix4x4 rotation_x(float x)
		{
			float sin = Mathf.Sin(x);
			float cos = Mathf.Cos(x);
			return ctor(1, 0, 0, 0,
			            0, cos,-sin, 0,
			            0, sin, cos, 0,
			            0, 0, 0, 1);
		}
		/// <summary>
		/// The sin signs sit opposite to the x and z pattern so positive angles turn z toward x: y
		/// = π/2 maps (0,0,1) to (1,0,0).
		/// </summary>
		public static Matrix4x4 rotation_y(float y)
		{
			float sin = Mathf.Sin(y);
			float cos = Mathf.Cos(y);
			return ctor(
				cos, 0, sin, 0,
				0, 1, 0, 0,
				-sin, 0, cos, 0,
				0, 0, 0, 1);
		}
		/// <summary>
		/// Positive angles turn x toward y: z = π/2 maps (1,0,0) to (0,1,0).
		/// </summary>
		public static Matrix4x4 rotation_z(float z)
		{
			float sin = Mathf.Sin(z);
			float cos = Mathf.Cos(z);
			return ctor(
				cos,-sin, 0, 0,
				sin, cos, 0, 0,
				0, 0, 1, 0,
				0, 0, 0, 1);
		}
		/// <summary>
		/// x0/x1, y0/y1 and z0/z1 are sin/cos of each angle; the entries expand rotation_z(z) *
		/// rotation_y(y) * rotation_x(x), so a vector is turned about x first, then y, then z.
		/// </summary>
		public static Matrix4x4 rotation_xyz(float x, float y, float z)
		{
			float x0 = Mathf.Sin(x);
			float x1 = Mathf.Cos(x);
			float y0 = Mathf.Sin(y);
			float y1 = Mathf.Cos(y);
			float z0 = Mathf.Sin(z);
			float z1 = Mathf.Cos(z);
			return ctor(
				y1*z1, -x1*z0+x0*z1*y0, x0*z0+x1*z1*y0, 0,
				y1*z0,  x1*z1+x0*z0*y0,-x0*z1+x1*z0*y0, 0,
				-y0,    x0*y1,          x1*y1,          0,
				0,      0,              0,              1);
		}
		/// <summary>
		/// Here x0/x1 hold sin/cos of yaw, y0/y1 of pitch and z0/z1 of roll; the entries expand
		/// rotation_y(yaw) * rotation_x(pitch) * rotation_z(roll), so roll is applied first and yaw
		/// last.
		/// </summary>
		public static Matrix4x4 rotation_yaw_pitch_roll(float yaw, float pitch, float roll)
		{
			float x0 = Mathf.Sin(yaw);
			float x1 = Mathf.Cos(yaw);
			float y0 = Mathf.Sin(pitch);
			float y1 = Mathf.Cos(pitch);
			float z0 = Mathf.Sin(roll);
			float z1 = Mathf.Cos(roll);
			return ctor(
				z1*x1+z0*y0*x0, -z0*x1+z1*y0*x0, y1*x0,        0,
				z0*y1,           z1*y1,         -y0,           0,
				-z1*x0+z0*y0*x1, z0*x0+z1*y0*x1, y1*x1,         0,
				0,               0,              0,             1);
		}
		/// <summary>
		/// axis must be unit length, because the terms assume x0² + y0² + z0² = 1. Any other length
		/// also scales and shears the result.
		/// </summary>
		public static Matrix4x4 rotation_axis(Vector3 axis, float rot)
		{
			// With axis (0,0,1) the formula reduces to rotation_z(rot); oneMinusCos is 0 at rot =
			// 0, which leaves the identity.
			float sin = Mathf.Sin(rot);
			float cos = Mathf.Cos(rot);
			float oneMinusCos = 1.0f - cos;
			float x0 = axis.x;
			float y0 = axis.y;
			float z0 = axis.z;
			return ctor(
				x0*x0*oneMinusCos + cos,    y0*x0*oneMinusCos - z0*sin, z0*x0*oneMinusCos + y0*sin, 0,
				x0*y0*oneMinusCos + z0*sin, y0*y0*oneMinusCos + cos,    z0*y0*oneMinusCos - x0*sin, 0,
				x0*z0*oneMinusCos - y0*sin, y0*z0*oneMinusCos + x0*sin, z0*z0*oneMinusCos + cos,    0,
				0,              0,              0,              1);
		}
		
		// --------------------
		// 視体積.
		public static Matrix4x4 frustum_right(float left, float right, float bottom, float top, float near, float far)
		{
			// Passes near as 'at', so the x/y scale is measured at the near plane.
			return frustum_at_right(left, right, bottom, top, near, far, near);
		}
		/// <summary>
		/// Right-handed: the camera looks down -z, the last row sets w' = -z, and after the divide
		/// view z = -near maps to -1 and z = -far to +1. 'at' only changes the x/y scale, e.g. left
		/// = -1, right = 1, at = 1 gives x scale 1.
		/// </summary>
		public static Matrix4x4 frustum_at_right(float left, float right, float bottom, float top, float near, float far, float at)
		{
			return ctor(
				  2.0f*at/(right-left),0,(right+left)/(right-left),    0,
				0,2.0f*at/(top-bottom),(top+bottom)/(top-bottom),      0,
				0,0,(far+near)/(near-far),                           2.0f*far*near/(near-far),
				0,0,-1,                                                  0);
		}
		public static Matrix4x4 frustum_left(float left, float right, float bottom, float top, float near, float far)
		{
			return frustum_at_left(left, right, bottom, top, near, far, near);
		}
		/// <summary>
		/// Left-handed mirror of frustum_at_right: the camera looks down +z, w' = z, the
		/// third-column offsets are negated, and z = near maps to -1 while z = far maps to +1.
		/// </summary>
		public static Matrix4x4 frustum_at_left(float left, float right, float bottom, float top, float near, float far, float at)
		{
			return ctor(
				  2.0f*at/(right-left),0,-(right+left)/(right-left),   0,
				0,2.0f*at/(top-bottom),-(top+bottom)/(top-bottom),     0,
				0,0,(far+near)/(far-near),                           -2.0f*far*near/(far-near),
				0,0,1,                                                0);
		}
		
		// --------------------
		// 透視投影.
		public static Matrix4x4 perspective_fov_right(float fovY, float aspect, float near, float far)
		{
			// yScale is cot(fovY / 2) with fovY in radians, e.g. fovY = π/2 gives yScale 1, and
			// aspect 2 then gives an x scale of 0.5.
			float yScale = 1.0f / Mathf.Tan(fovY * 0.5f);
			return ctor(
				yScale / aspect, 0, 0, 0,
				0, yScale, 0, 0,
				0, 0, (far+near)/(near-far), 2.0f*far*near/(near-far),
				0, 0, -1, 0
				);
		}
		public static Matrix4x4 perspective_fov_left(float fovY, float aspect, float near, float far)
		{
			// Same x/y scaling as the right-handed version; depth uses the +z mapping of
			// frustum_at_left with w' = z.
			float yScale = 1.0f / Mathf.Tan(fovY * 0.5f);
			return ctor(
				yScale / aspect, 0, 0, 0,
				0, yScale, 0, 0,
				0, 0, (far+near)/(far-near), -(2.0f*far*near)/(far-near),
				0, 0, 1, 0
				);
		}
		
		// --------------------
		// 平行投影.
		public static Matrix4x4 ortho_right(float left, float right, float bottom, float top, float near, float far)
		{
			// Maps [left, right] to [-1, 1], e.g. left 0, right 10 gives scale 0.2 and offset -1;
			// in z, view -near goes to -1 and -far to +1.
			return ctor(
				2.0f/(right-left),0,0,(right+left)/(left-right),
				0,2.0f/(top-bottom),0,(top+bottom)/(bottom-top),
				0,0,2.0f/(near-far),(far+near)/(near-far),
				0,0,0,1);
		}
		public static Matrix4x4 ortho_left(float left, float right, float bottom, float top, float near, float far)
		{
			// Only the z scale's sign differs from ortho_right, so view z = near maps to -1 and z
			// = far to +1.
			return ctor(
				2.0f/(right-left),0,0,  (right+left)/(left-right),
				0,2.0f/(top-bottom),0,  (top+bottom)/(bottom-top),
				0,0,2.0f/(far-near),    (far+near)/(near-far),
				0,0,0,                1);
		}
		
		// --------------------
		// クォータニオン変換.
		public static Matrix4x4 from_quaternion(Quaternion q)
		{
			// The conversion formula in to_matrix gives a pure rotation only for a unit
			// quaternion.
			return FkQuaternionUtil.to_matrix(q);
		}
		public static Matrix4x4 from_quaternion_and_pos(Quaternion q, Vector3 p)
		{
			// Rotation fills the upper 3x3 and p the last column, which equals translation(p) *
			// from_quaternion(q): rotate, then move.
			var ret = FkQuaternionUtil.to_matrix(q);
			ret.m03 = p.x;
			ret.m13 = p.y;
			ret.m23 = p.z;
			return ret;
		}
		public static Quaternion to_quaternion(Matrix4x4 m)
		{
			return FkQuaternionUtil.from_matrix(m);
		}
		
		// ------------------------------
		// 座標系変換.
		public static Matrix4x4 local_to_global(Vector3 X, Vector3 Y, Vector3 Z, Vector3 P)
		{
			// Axes become columns and P the origin column, so local (1,0,0,1) maps to P + X.
			return ctor(
				X.x, Y.x, Z.x, P.x,
				X.y, Y.y, Z.y, P.y,
				X.z, Y.z, Z.z, P.z,
				0,   0,   0,   1
				);
		}
		public static Matrix4x4 local_to_global(Vector3 X, Vector3 Y, Vector3 Z)
		{
			return ctor(
				X.x, Y.x, Z.x, 0,
				X.y, Y.y, Z.y, 0,
				X.z, Y.z, Z.z, 0,
				0,   0,   0,   1
				);
		}
		public static Matrix4x4 global_to_local(Vector3 X, Vector3 Y, Vector3 Z, Vector3 P)
		{
			// Axes become rows and each offset is -dot(axis, P), which inverts local_to_global
			// only when X, Y, Z are orthonormal; e.g. X = (1,0,0), P = (5,0,0) sends world x 5 to
			// local x 0.
			return ctor(
				X.x, X.y, X.z, -Vector3.Dot(X, P),
				Y.x, Y.y, Y.z, -Vector3.Dot(Y, P),
				Z.x, Z.y, Z.z, -Vector3.Dot(Z, P),
				0,   0,   0,   1
				);
		}
		/// @note 4x4 (基底)変換行列.
		public static Matrix4x4 global_to_local(Vector3 X, Vector3 Y, Vector3 Z)
		{
			// Transpose of the three-axis local_to_global, and its inverse only for orthonormal
			// axes.
			return ctor(
				X.x, X.y, X.z, 0,
				Y.x, Y.y, Y.z, 0,
				Z.x, Z.y, Z.z, 0,
				0,   0,   0,   1
				);
		}
		
		// ------------------------------
		/// 行列の行を設定.
		public static void set_row(ref Matrix4x4 m, Vector3 v, int row)
		{
			// Writes columns 0 to 2 of the given row only; column 3, which holds translation for
			// rows 0 to 2, keeps its value.
			m[row, 0] = v.x;
			m[row, 1] = v.y;
			m[row, 2] = v.z;
		}
		/// 行列の列を設定.
		public static void set_col(ref Matrix4x4 m, Vector3 v, int col)
		{
			// Writes rows 0 to 2 of the column and leaves row 3 alone; col 3 sets the translation.
			m[0, col] = v.x;
			m[1, col] = v.y;
			m[2, col] = v.z;
		}
		
		// ------------------------------
		// 単項/二項演算.
		public static Matrix4x4 add(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			// Entrywise, bottom row included, so adding two affine matrices gives m33 = 2.
			return ctor(
				lhs.m00 + rhs.m00,    lhs.m01 + rhs.m01,    lhs.m02 + rhs.m02,    lhs.m03 + rhs.m03,
				lhs.m10 + rhs.m10,    lhs.m11 + rhs.m11,    lhs.m12 + rhs.m12,    lhs.m13 + rhs.m13,
				lhs.m20 + rhs.m20,    lhs.m21 + rhs.m21,    lhs.m22 + rhs.m22,    lhs.m23 + rhs.m23,
				lhs.m30 + rhs.m30,    lhs.m31 + rhs.m31,    lhs.m32 + rhs.m32,    lhs.m33 + rhs.m33);
		}
		public static Matrix4x4 sub(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return ctor(
				lhs.m00 - rhs.m00,    lhs.m01 - rhs.m01,    lhs.m02 - rhs.m02,    lhs.m03 - rhs.m03,
				lhs.m10 - rhs.m10,    lhs.m11 - rhs.m11,    lhs.m12 - rhs.m12,    lhs.m13 - rhs.m13,
				lhs.m20 - rhs.m20,    lhs.m21 - rhs.m21,    lhs.m22 - rhs.m22,    lhs.m23 - rhs.m23,
				lhs.m30 - rhs.m30,    lhs.m31 - rhs.m31,    lhs.m32 - rhs.m32,    lhs.m33 - rhs.m33);
		}
		public static Matrix4x4 negative(Matrix4x4 m)
		{
			return ctor(
				-m.m00,  -m.m01,  -m.m02,  -m.m03,
				-m.m10,  -m.m11,  -m.m12,  -m.m13,
				-m.m20,  -m.m21,  -m.m22,  -m.m23,
				-m.m30,  -m.m31,  -m.m32,  -m.m33);
		}
		public static Matrix4x4 mul(Matrix4x4 m, float s)
		{
			// All sixteen entries are scaled, m33 too, e.g. mul(identity, 2) has m33 = 2 and so
			// doubles w in homogeneous use.
			return ctor(
				s*m.m00,  s*m.m01,  s*m.m02,  s*m.m03,
				s*m.m10,  s*m.m11,  s*m.m12,  s*m.m13,
				s*m.m20,  s*m.m21,  s*m.m22,  s*m.m23,
				s*m.m30,  s*m.m31,  s*m.m32,  s*m.m33);
		}
		public static Matrix4x4 mul(float s, Matrix4x4 m)
		{
			return mul(m, s);
		}
		public static Matrix4x4 div(Matrix4x4 m, float s)
		{
			// Takes the reciprocal once; s = 0 produces infinities in every entry.
			return mul(m, 1.0f / s);
		}
		
		// ------------------------------
		public static float determinant(Matrix4x4 m)
		{
			// Laplace expansion over the six pairs of complementary 2x2 minors from rows 0-1 and
			// rows 2-3; for the identity only the first product, 1 * 1, is non-zero.
			return (m.m00*m.m11 - m.m01*m.m10)*(m.m22*m.m33 - m.m23*m.m32) -
					(m.m00*m.m12 - m.m02*m.m10)*(m.m21*m.m33 - m.m23*m.m31) +
					(m.m00*m.m13 - m.m03*m.m10)*(m.m21*m.m32 - m.m22*m.m31) +
					(m.m01*m.m12 - m.m02*m.m11)*(m.m20*m.m33 - m.m23*m.m30) -
					(m.m01*m.m13 - m.m03*m.m11)*(m.m20*m.m32 - m.m22*m.m30) +
					(m.m02*m.m13 - m.m03*m.m12)*(m.m20*m.m31 - m.m21*m.m30);
		}
		
		public static Matrix4x4 inverse_RT(Matrix4x4 m)
		{
			// Assumes an orthonormal upper 3x3 with bottom row (0,0,0,1): the rotation is
			// transposed and the new translation is -Rᵀt, e.g. translation(1,2,3) yields -(1,2,3);
			// the input bottom row is never read.
			var x = m.m03;
			var y = m.m13;
			var z = m.m23;
			return ctor(
				  m.m00,        m.m10,        m.m20,        -(m.m00*x + m.m10*y + m.m20*z),
				  m.m01,        m.m11,        m.m21,        -(m.m01*x + m.m11*y + m.m21*z),
				  m.m02,        m.m12,        m.m22,        -(m.m02*x + m.m12*y + m.m22*z),
				0,              0,            0,             1);
		}
		
		// ------------------------------
		/// z軸に向かせる
		public static Matrix4x4 look_dir(Vector3 Z, Vector3 up, Vector3 P)
		{
			// Z is expected to be unit length; X = up × Z is normalized and Y = Z × X is then unit
			// and orthogonal. If up is parallel to Z the cross product is zero, and Unity's
			// normalized returns zero, which gives a degenerate matrix.
			var X = Vector3.Cross(up, Z).normalized;
			var Y = Vector3.Cross(Z, X);
			return local_to_global(X, Y, Z, P);
		}
		/// Zを固定して上ベクトルで回す感じ
		public static Matrix4x4 look_at(Vector3 at, Vector3 up, Vector3 P)
		{
			// Z points from P toward at; when at equals P the direction is zero.
			return look_dir((at - P).normalized, up, P);
		}
		
		// ------------------------------
		// 行列:基底 <-> G-Local座標系
		/// 拡大
		public static Matrix4x4 pre_scale(Matrix4x4 m, float sx, float sy, float sz)
		{
			// Scales columns 0 to 2, the same as m * scaling(sx, sy, sz), so the scale acts in
			// local space before m; the translation column is untouched and m is a copy, so the
			// caller's matrix changes only through the returned value.
			m.m00 *= sx; m.m10 *= sx; m.m20 *= sx; m.m30 *= sx;
			m.m01 *= sy; m.m11 *= sy; m.m21 *= sy; m.m31 *= sy;
			m.m02 *= sz; m.m12 *= sz; m.m22 *= sz; m.m32 *= sz;
			return m;
		}
	}
}
