/*
 * Image that draws m_number, formatted with m_format, as a row of digit cells. The digits come
 * from one sprite laid out as a horizontal strip of 0 to 9. Each cell is m_spriteSize and centered
 * vertically, and the row is aligned in the rect by m_align.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lanralin {
public class NumberSprite : Image {
	/** 数値 */
	public int number {
		get { return m_number; }
		set {
			if(m_number != value) {
				m_number = value;
				// The mesh is rebuilt only when the value actually changes.
				this.SetVerticesDirty();
			}
		}
	}
	
	/** アライン */
	public enum ALIGN { LEFT, RIGHT, CENTER }
	
	/** メッシュを生成する */
    protected override void OnPopulateMesh(VertexHelper toFill) {
		toFill.Clear();

		// 文字列作成
		string str = string.Format(m_format, m_number);
		int length = str.Length;

		// 表示領域を決定
		float w = m_spriteSize.x * length;
		Rect rcMesh;
		
		// キャンパスの矩形
		Rect rc = GetPixelAdjustedRect();
		
		// ローカル座標空間上の矩形を期待されるアライメントにしたがってスプライト分伸ばす
		float x = 0f;
		switch(m_align) {
		case ALIGN.LEFT : x = rc.xMin; break;
		// Rect xMax 200 with 3 digits of 64 gives x = 8.
		case ALIGN.RIGHT: x = rc.xMax - w; break;
		case ALIGN.CENTER:x = rc.center.x - w * 0.5f; break;
		}
		float top = rc.center.y + m_spriteSize.y * 0.5f;
		float bottom = rc.center.y - m_spriteSize.y * 0.5f;
		// Starts as the first cell; the loop shifts it right by one cell per character.
		rcMesh = Rect.MinMaxRect(x, bottom, x + m_spriteSize.x, top);

		// 全体のテクスチャサイズ、スプライト一つのテクスチャサイズを得る
		Vector2 texSize = new Vector2(mainTexture.width, mainTexture.height);
		Rect texRect = sprite.textureRect;
	
		// アトラス内テクスチャ座標を決定し、メッシュとして記録
		{foreach(char c in str) {
		    // Maps '0' to '9' onto cells 0 to 9 of the strip, so the format must produce digits
		    // only.
		    int index = (c - '0');
			// Example: cell width 64, digit 7 and textureRect x 100 give a texture x of 548.
			Vector2 texOffset = new Vector2(m_spriteSize.x * index + texRect.position.x, 0 + texRect.position.y);
			toFill.AddUIVertexQuad(GuiUtil.build_uivertex_quad(rcMesh, texOffset, m_spriteSize, texSize, color));
			rcMesh.x += m_spriteSize.x;
		}}
	}

	//============================================
	[SerializeField] int m_number = 0;
	[SerializeField] ALIGN m_align = ALIGN.LEFT;
	[SerializeField] string m_format = @"{0}";
	[SerializeField] Vector2 m_spriteSize = new Vector2(64, 64);
}
}
