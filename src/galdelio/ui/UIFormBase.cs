/*
 * Base for full-screen UI forms, each on its own Canvas. open_form_sub sets sorting orders and
 * slides the form in from the right with anim_tick. It then closes the main menu and, if asked,
 * the caller form. close_form_sub slides the form out and reports each position to the subclass.
 * anim_tick waits its delay, waits until is_ready_to_display returns true, eases with an exponent,
 * and re-enables the shared EventSystem at the end.
 */
using valtedor;
using valretra;
using lanralin;
using System.Collections;
using galdelio.sound;

namespace galdelio.ui
{
    using UnityEngine;

    using UnityEngine.UI;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using System;
    using UnityEngine.SceneManagement;

    using Object = UnityEngine.Object;


    [RequireComponent(typeof(Canvas))]
    public abstract class UIFormBase : FkUIBase
    {
        // フォームのトランジション時間(秒)
        protected readonly float FORM_TRANSITION_DURATION   = 0.15f;
        // トランジション開始までの待機(秒)
        protected readonly float FORM_TRANSITION_DELAY      = 0.12f;

        /// @brief キャンバス.
        private Canvas m_canvas;
        public Canvas canvas {
            // Looked up once and cached in m_canvas.
            get { return get_cached_component( ref m_canvas); }
        }
        
        private EventSystem m_eventSystem;
        protected EventSystem eventSystem {
            // The EventSystem is shared, so switching it affects input for every form.
            get { return get_cached_object( ref m_eventSystem); }
        }

        /// @brief パネルを閉じる.
        public virtual void close()
        {
            // Destroys the whole form object; subclasses may override.
            Destroy(gameObject);
        }

        /// イベントシステムのオンオフを切り替え
        protected void set_event_system_enable(bool enable)
        {
            eventSystem.enabled = enable;
        }

        /// イベントシステムがオンになっているかどうか
        public bool is_event_system_enable()
        {
            return eventSystem.enabled;
        }

        /// フォームを開く
        public abstract void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm);

        /// メインメニューに戻る
        public abstract void open_menu();

        /// 一時停止
        public virtual void suspend(bool suspended)
        {
        }

        /// フォーム名を得る
        public string get_key()
        {
            // The greedy group captures the text before the last "UI", so "BookUI(Clone)" yields
            // "Book".
            return FkUtil.get_match_single_group("(.+)UI.*", name);
        }

        /// フォームをインスタンス化
        public static GameObject instantiate_form(GameObject prefab)
        {
            GameObject form = Object.Instantiate(prefab);

            // Needs an object named RootCanvas in the scene; passing false keeps the form's local
            // layout under its new parent.
            GameObject rootCanvas = GameObject.Find("RootCanvas");
            form.transform.SetParent(rootCanvas.transform, false);

            // A prefab saved inactive is switched on here.
            if (!form.activeSelf) {
                form.SetActive(true);
            }

            return form;
        }
        
        /// 静止状態になったら先に進めるかどうか
        public virtual bool is_ready_to_display()
        {
            return true;
        }

        /// 右から移動して来る
        protected IEnumerator open_form_sub(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm)
        {
            // 開く画面は画像の画面の上に移動処理させる
            if (menu != null) {
                // While sliding in, the form draws one above the menu or caller.
                canvas.sortingOrder = menu.canvas.sortingOrder + 1;
            }
            else if (callerForm != null) {
                canvas.sortingOrder = callerForm.canvas.sortingOrder + 1;
            }

            // order is the final sorting order: the caller's own order if the caller will be
            // destroyed, one above it otherwise, or the menu's order; a caller at 5 gives 6 during
            // the slide, then 5 or 6.
            int order = canvas.sortingOrder;
            if (callerForm != null) {
                order = destroyCallerForm ? callerForm.canvas.sortingOrder : callerForm.canvas.sortingOrder + 1;
            }
            else if (menu != null) {
                order = menu.canvas.sortingOrder;
            }

            // Slides anchoredPositionX from width to 0 after a 0.12 s delay, over 0.15 s with
            // exponent 2.
            yield return anim_tick(width, 0f, FORM_TRANSITION_DELAY, FORM_TRANSITION_DURATION, 2f, (x) => {
                this.anchoredPositionX = x;
            });

            canvas.sortingOrder = order;
            if (menu != null) {
                menu.close();
            }

            if (callerForm != null && destroyCallerForm) {
                callerForm.close();
                // Frees assets that are no longer referenced once the caller is closed.
                Resources.UnloadUnusedAssets();
            }
        }
        
        /// 終了時
        protected IEnumerator close_form_sub(
            System.Action<float> onCloseTick,
            System.Action onCloseComplete
        )
        {
            // Closing goes from 0 to width over 0.1125 s (0.15 × 0.75); onCloseTick receives each
            // position, so the subclass decides what moves.
            yield return anim_tick(0f, width, FORM_TRANSITION_DELAY, FORM_TRANSITION_DURATION * 0.75f, 2f, onCloseTick);
            onCloseComplete();

            Resources.UnloadUnusedAssets();
        }
        
        /// アニメーション実行（加減速付き）
        protected IEnumerator anim_tick(
            float start, float target, 
            float delay, float duration,
            float accele,
            Action<float> onAnimTick
        )
        {
            // The start value is applied before the delay, so the form sits at its start position
            // while waiting.
            onAnimTick(start);

            if (delay > 0f) {
                yield return new WaitForSeconds(delay);
            }

            // Waits extra frames until the subclass reports ready, such as BookUI until its pager
            // has initialized.
            while (!is_ready_to_display()) {
                yield return null;
            }

            float elapsed = 0f;
            while(elapsed < duration) {
                // t = (elapsed / duration)^accele; with accele 2, halfway through the time the
                // value has covered 25% of the way, so the motion starts slow and speeds up.
                float t = Mathf.Pow(elapsed / duration, accele);
                float x = ValteDorUtil.lerp(start, target, t);
                onAnimTick(x);

                elapsed += Time.deltaTime;
                yield return null;
            }

            // Sets the exact target, since the loop stops before elapsed reaches duration.
            onAnimTick(target);
            // Input on the shared EventSystem is switched back on at the end of each animation.
            set_event_system_enable(true);
        }
    }
}
