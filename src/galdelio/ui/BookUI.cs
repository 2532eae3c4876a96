/*
 * Main book screen. Start wires the arrow buttons to the pager. The pager calls on_page_changing
 * before a turn, which plays the paging sound, and on_page_changed after loading, which updates
 * the arrows and page numbers. open slides the form in through open_form_sub, which waits on
 * is_ready_to_display until the pager is initialized. open_detail builds the list of discovered
 * entries and opens a DetailUI at the clicked entry's position in it.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using lanralin;
using galdelio.data;
using galdelio.sound;
using System.Collections.Generic;

namespace galdelio.ui
{
    // 図鑑メイン画面
    public class BookUI : UIFormBase
    {
        /// ページャー
        [SerializeField]
        BookPager m_pager = null;

        /// 左
        [SerializeField]
        Button m_buttonPrev = null;

        /// 右
        [SerializeField]
        Button m_buttonNext = null;

        /// 現在のページ番号
        [SerializeField]
        NumberSprite m_currentPageNumber = null;

        /// 合計ページ数
        [SerializeField]
        NumberSprite m_totalPagesNumber = null;

        /// 詳細画面のプレハブ
        [SerializeField]
        GameObject m_detailUI = null;

        /// ページめくりSE
        [SerializeField]
        AudioClip m_pagingSE = null;


        //--------------------------------------------------
        // オーバーライド
        //--------------------------------------------------
        protected override void Start()
        {
            base.Start();

            // 前のページボタン
            m_buttonPrev.onClick.AddListener(() =>
            {
                m_pager.page_to_prev();
            });

            // 次のページボタン
            m_buttonNext.onClick.AddListener(() =>
            {
                m_pager.page_to_next();
            });
        }

        public override bool is_ready_to_display()
        {
            return m_pager.is_initialized();
        }

        public override void open_menu()
        {
            GameObject.FindObjectOfType<MainMenuManager>().show_main_menu(this, true);
        }

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm)
        {
            StartCoroutine(open_form_sub(menu, callerForm, destroyCallerForm));
        }
        
        /// <summary>
        /// ページの読み込みが終わったら呼ばれるフック
        /// </summary>
        public void on_page_changed(Pager<BookPage> pager)
        {
            // ボタンの有効無効状態切り替え
            m_buttonPrev.interactable = pager.has_prev_page();
            // Arrows turn off at the ends; on page 1 of 3, prev is off and next is on.
            m_buttonNext.interactable = pager.has_next_page();

            // ページ番号表示
            m_currentPageNumber.number  = m_pager.currentPage;
            // Both numbers are 1-based through BookPager, so the first of three pages shows 1 and
            // 3.
            m_totalPagesNumber.number   = m_pager.totalPages;

        }
        
        /// <summary>
        /// ページ遷移前に呼ばれるフック
        /// </summary>
        public void on_page_changing(Pager<BookPage> pager)
        {
            SoundManager.instance.play_ui_se(m_pagingSE);
        }

        /// <summary>
        /// 図鑑アイテムから図鑑詳細画面に移行
        /// </summary>
        public void open_detail(BookDef bookItem)
        {
            // 発見済みの図鑑項目ピックアップ
            BookDefList catList = FkSingleton<BookDefList>.instance;
            // The capacity fits every entry, but the list receives only discovered entries, kept
            // in book order.
            List<BookDef> encounts = new List<BookDef>( catList.num_of_items());
            int foundIndex = 0;
            for(int i = 0; i < catList.num_of_items(); i++) {
                BookDef itemDef = catList.get_item(i);
                if(itemDef.key != null && GameDataManager.instance.get_encount_times(itemDef.key) > 0) {
                    // foundIndex is the clicked entry's position in the filtered list: if entries
                    // 0, 2 and 5 are discovered and 5 was clicked, it is 2; if the key is not
                    // found it stays 0.
                    if (itemDef.key == bookItem.key) {
                        foundIndex = encounts.Count;
                    }

                    encounts.Add(itemDef);
                }
            }

            // 詳細画面インスタンス化
            var detailForm = UIFormBase.instantiate_form(m_detailUI).GetComponent<DetailUI>();

            // 図鑑詳細を開く
            detailForm.open(this, encounts, foundIndex);
        }
    }
}
