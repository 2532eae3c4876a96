/*
 * One detail page for a discovered book entry. bind_data fills the name, text fields and up to
 * three description lines, and loads the full-color image with the entry's offset. It picks the
 * star sprite by the entry's star value, which must index m_starSprites, six long by default. It
 * also shows the encounter count and first-meeting date from save data.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using lanralin;
using valtedor;
using galdelio.data;
using System;

namespace galdelio.ui
{
	/// 詳細ページ
	public class DetailPage : PageView
	{
		/// 猫名テキスト
		[SerializeField]
		Text	m_nameText;

		/// 品種
		[SerializeField]
		Text	m_bleedText;

		/// 好物
		[SerializeField]
		Text	m_favoriteText;

		/// 説明テキスト
		[SerializeField]
		Text[]	m_descText = new Text[3];

		/// 猫が画かれた画像
		[SerializeField]
		BookItemRenderer m_imageRenderer;

		/// スター
		[SerializeField]
		Image m_star;

		/// 発見日時
		[SerializeField]
		Text m_dateText;

		/// 訪問回数テキスト
		[SerializeField]
		Text m_countText;

		/// NEWマーク
		[SerializeField]
		Image m_newMark;

		/// スター画像
		[SerializeField]
		Sprite[] m_starSprites = new Sprite[6];


		/// <summary>
		/// データを画面に流し込む
		/// </summary>
		public void bind_data(BookDef bookItem)
		{
			// 猫の個性テキストを更新
			m_nameText.text		=	bookItem.displayName;
			m_bleedText.text	=	bookItem.bleed;
			m_favoriteText.text	=	bookItem.favorite;

			// 猫画像ロードしてテクスチャ差し替え
			m_imageRenderer.load_texture(bookItem, false);

			// 画像を図鑑登録データごとにずらす
			int offsetX = bookItem.displayOffsetX;
			int offsetY = bookItem.displayOffsetY;

			// このボタンの中心から本来のボタン原点までずらす
			float baseX = 0f;
			// Same placement scheme as BookItem with a base of -44; offsets (10, 5) place the
			// image at (10, -39).
			float baseY = -44f;
			m_imageRenderer.rectTransform.anchoredPosition = new Vector2(
				baseX + offsetX,
				baseY + offsetY
			);

			// 星更新
			m_star.sprite = m_starSprites[bookItem.star];

			// 出会い情報
			GameDataManager dataMan = GameDataManager.instance;

			// 動物出会い回数
			int count = ValteDorUtil.clamp(dataMan.get_encount_times(bookItem.key), 0, 9999);
			// Clamping to 0..9999 makes D4 give exactly four digits, so 12 shows as 0012回訪れた。.
			m_countText.text = string.Format("{0:D4}回訪れた。", count);

			// いつ動物と出会ったか
			DateTime meeted = FkUtil.serial_to_date_time(dataMan.get_1st_meet_time_serial(bookItem.key)).ToLocalTime();
			// The serial is converted to local time first; the year is padded to four digits, the
			// month and day to two.
			m_dateText.text = string.Format("{0:D4}年{1:D2}月{2:D2}日に出会い、", meeted.Year, meeted.Month, meeted.Day);

			// 猫テキストを更新
			for (int i = 0; i < m_descText.Length; i++) {
				// Fields beyond the entry's descriptions are cleared so text from an earlier
				// binding does not remain; descriptions beyond the field count are not shown.
				if ( i < bookItem.descs.Length) {
					m_descText[i].text = bookItem.descs[i];
				}
				else {
					m_descText[i].text = string.Empty;
				}
			}

			// NEWマーク
			m_newMark.enabled = bookItem.isNew;
		}
	}
}
