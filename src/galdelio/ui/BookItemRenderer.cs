/*
 * An Image whose sprite comes from a prefab under Resources. The prefab is named by the entry's
 * key, with a _silhouette suffix when a silhouette is asked for. It is instantiated, its
 * SpriteRenderer's sprite is copied, and the instance is destroyed. The image then takes the
 * sprite's native size and draws nothing while it has no sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using lanralin;
using galdelio.data;
using System;

namespace galdelio.ui
{
	public class BookItemRenderer : UnityEngine.UI.Image
	{
		//--------------------------------------------------
        // 作成
        //--------------------------------------------------
		public void load_texture(BookDef bookDef, bool isSilhouette)
		{
			string path = "Prefabs/BookCat";
			// Key k loads file k_silhouette for a silhouette and k otherwise, both from
			// Prefabs/BookCat.
			load_texture(path, bookDef.key + (isSilhouette ? "_silhouette" : string.Empty));
		}
		private void load_texture( string folder, string file)
		{
			SpriteRenderer renderer = FkUnityUtil.instantiate_from_resources( folder, file).GetComponent<SpriteRenderer>();

			this.sprite = renderer.sprite;
			// Only the sprite is kept; the temporary instance is destroyed right away.
			UnityEngine.Object.DestroyObject(renderer.gameObject);

			this.SetNativeSize();
			this.SetVerticesDirty();
		}

        //--------------------------------------------------
        // オーバーライド
        //--------------------------------------------------
		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			// Clearing the helper leaves an empty mesh instead of the plain rectangle the base
			// Image draws without a sprite.
			if ( this.sprite == null) {
				toFill.Clear();
				return;
			}

			base.OnPopulateMesh(toFill);
		}
		
	}
}
