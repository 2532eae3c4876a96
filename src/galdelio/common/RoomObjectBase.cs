/*
 * Base MonoBehaviour for room scene objects. It holds the Resources folder paths for room, effect
 * and cat prefabs, plus static helpers for sprite alpha, z rotation and direction vectors.
 */
using UnityEngine;

namespace galdelio.common
{
	/**
	 * @class galdelio.common.RoomObjectBase
	 * @brief 部屋背景を構成するオブジェクトのベースクラス
	 */
	public abstract class RoomObjectBase : MonoBehaviour
	{
		/**
		 * @brief リソースパス：部屋
		 */
		public static readonly string RES_ROOM = "Prefabs/Room";
		/**
		 * @brief リソースパス：フィルタやメッセージ
		 */
		public static readonly string RES_FX = "Prefabs/Fx";
		/**
		 * @brief リソースパス：猫
		 */
		public static readonly string RES_ROOM_CAT = "Prefabs/RoomCat";

		/**
		 * @brief ゲームオブジェクト削除
		 */
		public void destroy_game_object()
		{
			GameObject.DestroyObject(gameObject);
		}

		public static void sprite_set_alpha(SpriteRenderer sprite, float alpha)
		{	
			// The color is a struct copy, so it is edited and assigned back, and only alpha
			// changes.
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
		
		/**
		 * @brief 指定された大きさで指定された方向を向くベクトルを求める
		 * @param mag : 大きさ
		 * @param angle : 向いている方向（度数法で指定）
		 */
		public static Vector3 calc_vector(float mag, float angle)
		{
			// Degrees are converted to radians for the z rotation; at angle 0 the result is (mag,
			// 0, 0) unchanged.
			Matrix4x4 rotation = valtedor.FkMatrixUtil.rotation_z(angle * Mathf.Deg2Rad);
			Vector3 axis = new Vector3(mag, 0, 0);
			return rotation.MultiplyVector(axis);
		}

		public static void transform_set_angle(Transform transform, float angle)
		{
			// Only z is replaced, so any x and y rotation on the transform is kept.
			Vector3 euler = transform.localEulerAngles;
			euler.z = angle;
			transform.localEulerAngles = euler;
		}
	}
}
