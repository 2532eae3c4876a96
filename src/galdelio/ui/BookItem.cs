/*
 * One cell of the book grid. bind_data hides the cell for a null entry. Otherwise it picks the
 * known or unknown look, depending on whether save data records any encounter for the entry's key.
 * It then sets the image, sprites, name, button state and NEW mark, and shifts the image by the
 * entry's display offset. A click asks the parent BookUI to open the detail screen for the bound
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using lanralin;
using galdelio.data;
using galdelio.ui;

namespace galdelio.ui
{
    // 本アイテム
    public class BookItem : FkUIBase
    {
        /// 猫イメージレンダラー
        [SerializeField]
        BookItemRenderer m_imageRenderer = null;

        /// 猫名テキスト
        [SerializeField]
        Text m_nameText = null;

        /// ボタン背景
        [SerializeField]
        Image m_bg = null;

        /// ボタンフレーム
        [SerializeField]
        Image m_frame = null;

        /// ボタン背景（発見済み）
        [SerializeField]
        Sprite m_spriteBgKnown = null;

        /// ボタンフレーム（発見済み）
        [SerializeField]
        Sprite m_spriteFrameKnown = null;

        /// ボタン背景（未発見）
        [SerializeField]
        Sprite m_spriteBgUnknown = null;

        /// ボタンフレーム（未発見）
        [SerializeField]
        Sprite m_spriteFrameUnknown = null;

        /// NEWマーク
        [SerializeField]
        Image m_newMark = null;
        
        /// ボタン
        Button m_button;

        /// 対応する図鑑データ
        BookDef m_bookItemDef;


        /// <summary>
        /// base.Awake runs first, then the click listener is attached once for this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_button = GetComponent<Button>();
            m_button.onClick.AddListener( on_click);
        }
        
        /// <summary>
        /// 図鑑データをバインド
        /// </summary>
        public void bind_data(BookDef bookDef)
        {
            m_bookItemDef = bookDef;

            // A null entry hides the cell; SetActive is skipped when the active state already
            // matches.
            bool active = m_bookItemDef != null;
            
            // アクティブステート切り替え
            if (this.gameObject.activeSelf != active) {
                this.gameObject.SetActive(active);
            }
            if (!active) {
                return;
            }

            float offsetX   =   0f;
            float offsetY   =   0f;

            // このボタンの中心から本来のボタン原点までずらす
            float baseX = 0f;
            // Base image position inside the cell before the entry's own offset is added; offsets
            // (10, 5) put the image at (10, -19).
            float baseY = -24f;

            // 画像と名前を更新
            if (m_bookItemDef.key != null && GameDataManager.instance.get_encount_times(m_bookItemDef.key) > 0) {
                // すでに発見した
                m_imageRenderer.load_texture(bookDef, false);
                m_imageRenderer.color = new Color32(255, 255, 255, 255);
                m_bg.sprite = m_spriteBgKnown;
                m_frame.sprite = m_spriteFrameKnown;
                m_nameText.text = m_bookItemDef.displayName;
                m_button.interactable = true;

                offsetX         =   bookDef.displayOffsetX;
                offsetY         =   bookDef.displayOffsetY;
            }
            else {
                // まだ未発見
                m_imageRenderer.load_texture(bookDef, true);
                // Undiscovered entries use the silhouette texture tinted (255, 175, 65) and the "?
                // ? ?" name.
                m_imageRenderer.color = new Color32(255, 175, 65, 255);
                m_bg.sprite = m_spriteBgUnknown;
                m_frame.sprite = m_spriteFrameUnknown;
                m_nameText.text = "? ? ?";
                // Disabling the button keeps on_click from firing, so open_detail is reached only
                // from discovered entries.
                m_button.interactable = false;

                offsetX         =   bookDef.displayOffsetX;
                offsetY         =   bookDef.displayOffsetY;
            }

            // NEWマーク
            m_newMark.enabled = bookDef.isNew;

            // 画像を図鑑登録データごとにずらす
            m_imageRenderer.rectTransform.anchoredPosition = new Vector2(
                baseX + offsetX,
                baseY + offsetY
            );
        }


        void on_click()
        {
            // Clicks are ignored while the form's event system is off; anim_tick turns it back on
            // after a transition.
            var ui = GetComponentInParent<BookUI>();
            if (ui.is_event_system_enable()) {
                ui.open_detail(m_bookItemDef);
            }
        }
    }
}
