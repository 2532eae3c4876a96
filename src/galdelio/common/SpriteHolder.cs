/*
 * Holds one sprite object loaded from Resources as a child of this transform and sets its alpha,
 * rotation, position and scale. Loading only replaces the reference, so callers run destroy_sprite
 * before loading another, as both viewer scenes do.
 */
using UnityEngine;

namespace galdelio.common
{
	/**
	 * @class galdelio.common.SpriteHolder
	 * @brief RoomObjectBaseのサブクラス。スプライトの保持と破棄を行う
	 */
	public class SpriteHolder : RoomObjectBase
	{
		private SpriteRenderer m_sprite;
		/// <summary>
		/// Sorting order given to each loaded sprite when m_overrideSortOrder is true; otherwise
		/// the prefab keeps its own order.
		/// </summary>
		[SerializeField] int m_sortOrder;
		[SerializeField] bool m_overrideSortOrder = true;

		/**
		 * @brief ロードしたスプライトにアクセスする
		 */
		public SpriteRenderer spriteRenderer{
			get{ return m_sprite; }
		}

		/**
		 * @brief リソースフォルダのスプライトを読み込む
		 */
		public GameObject load_sprite_from_resources(string folder, string name)
		{
			// The loaded object needs a SpriteRenderer, because the next line uses m_sprite
			// directly.
			m_sprite = valretra.FkUnityUtil.attach_object_from_resources(transform, folder, name).GetComponent<SpriteRenderer>();
			if(m_overrideSortOrder) m_sprite.sortingOrder = m_sortOrder;
			return m_sprite.gameObject;
		}

		/**
		 * @brief ロードしたスプライトの透明度設定
		 */
		public void set_alpha(float alpha)
		{
			sprite_set_alpha(m_sprite, alpha);
		}

		/**
		 * @brief ロードしたスプライトの回転設定
		 */
		public void set_angle(float angle)
		{
			// Rotation, position and scale act on the holder's own transform, so they carry over
			// to the child sprite and persist across reloads.
			transform_set_angle(transform, angle);
		}

		/**
		 * @brief ロードしたスプライトの移動設定
		 */
		public void set_position(float x, float y)
		{
			transform.localPosition = new Vector3(x, y, 0.0f);
		}

		/**
		 * @brief ロードしたスプライトの拡大率設定
		 */
		public void set_scale(float x, float y)
		{
			transform.localScale = new Vector3(x, y, 1.0f);
		}

		/**
		 * @brief ロードしたスプライトの拡大率設定
		 */
		public void set_scale(float scale)
		{
			set_scale(scale, scale);
		}

		/**
		 * @brief ロードしたスプライトを削除する
		 * @description 基本、この処理をcall忘れて他のデータをロードすると同じオブジェクトにアタッチする
		 */
		public void destroy_sprite()
		{
			if(m_sprite != null)
			{
				// Clearing m_sprite right away makes a second call do nothing, even before Unity
				// removes the object.
				GameObject.DestroyObject(m_sprite.gameObject);
				m_sprite = null;
			}
		}
	}
}
