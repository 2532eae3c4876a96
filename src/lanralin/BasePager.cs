/*
 * Drives a swipeable pager by recycling three page views: previous, current and next. Subclasses
 * choose the axis through the four abstract accessors. Awake starts a coroutine that clones the
 * template twice and binds the initial page and its neighbours through the adapter. Drag events
 * move all three views and feed a low-pass filter that LateUpdate also ticks each frame. At drag
 * end the filtered velocity decides between snap_back and snap_to_neighbour. Both animate in
 * snap_impl, which for a page turn then rotates the views with swap_page and rebinds the view that
 * was freed. m_onSnapping blocks new drags and paging until that coroutine ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lanralin
{
    /// <summary>
    /// スワイプでページ送り可能なUIを作っている
    /// </summary>
    public abstract class BasePager<PageType> : Pager<PageType>, IBeginDragHandler, IDragHandler, IEndDragHandler
        where PageType : PageView
    {
        /// <summary>
        /// Found once with FindObjectOfType and then kept in m_eventSystem until that object is
        /// destroyed.
        /// </summary>
        private UnityEngine.EventSystems.EventSystem eventSystem
        {
            get { return valretra.FkUnityUtil.get_cached_object(ref m_eventSystem); }
        }
        private UnityEngine.EventSystems.EventSystem m_eventSystem;
        private UnityEngine.Camera m_camera;

        /// <summary>
        /// At rest the current view sits at the origin and the other two sit one page width plus
        /// m_pageOffset to either side; page turns rotate these three references rather than
        /// creating views.
        /// </summary>
        private PageType m_prevPage;
        private PageType m_currentPage;
        private PageType m_nextPage;

        private bool m_initialized = false;
        public bool is_initialized() { return m_initialized; }

        /// <summary>
        /// Reads the id stored on whichever view is current, so it changes as soon as views are
        /// swapped or rebound.
        /// </summary>
        public override int currentPageId { get { return m_currentPage.pageId; } }

        private float m_dragStartPos = 0f;

        private bool m_onDragging = false;
        private bool m_onSnapping = false;
        /// <summary>
        /// Sums movement from drag events since the last filter update, because several events or
        /// none can arrive in a single frame.
        /// </summary>
        private float m_dragOnCurrentFrame = 0f;
        private valtedor.LowPassFilterFloat m_dragMoveFilter = new valtedor.LowPassFilterFloat();

        protected abstract void set_page_pos(PageType page, float pos);
        protected abstract float get_page_pos(PageType page);
        protected abstract float get_page_width(PageType page);
        protected abstract float get_vector_axis(Vector2 v);

        public override void reset_page()
        {
            // The current view is bound first so that currentPageId already holds the new id when
            // the neighbour bindings ask the adapter for pages around it.
            bind_page(pagerAdapter.get_initial_page(), m_currentPage);
            bind_prev_page();
            bind_next_page();

            set_page_pos(0f); // ページを原点にもどす

            if (onPageChanged != null)
                onPageChanged(this);
        }
        public override void page_to_prev()
        {
            if (m_onSnapping || !has_prev_page())
                return;

            // Moving the current view by one spacing in pagingDir brings the previous view to the
            // origin, and swap_page then makes it current.
            snap_to_neighbour(pagingDir, 0f);
        }
        public override void page_to_next()
        {
            if (m_onSnapping || !has_next_page())
                return;

            snap_to_neighbour(-pagingDir, 0f);
        }

        protected override void Awake()
        {
            base.Awake();

            m_initialized = false;
            StartCoroutine(instantiate_pages());
        }

        private System.Collections.IEnumerator instantiate_pages()
        {
            // ページのインスタンス化

            m_currentPage = pageTemplate;

            // The template itself serves as the current view, and each clone is made one frame
            // apart before being parented beside it.
            yield return null;
            m_prevPage = Instantiate(m_currentPage);
            m_prevPage.transform.SetParent(m_currentPage.parentRectTransform, false);

            yield return null;
            m_nextPage = Instantiate(m_currentPage);
            m_nextPage.transform.SetParent(m_currentPage.parentRectTransform, false);

            set_page_pos(0f);

            int initPage = pagerAdapter.get_initial_page();
            {
                // The current view must get its id first, because has_prev_page and has_next_page
                // below read currentPageId from it.
                yield return init_page(initPage, m_currentPage);

                if (has_prev_page())
                    yield return init_page(pagerAdapter.get_prev_page(initPage), m_prevPage);

                if (has_next_page())
                    yield return init_page(pagerAdapter.get_next_page(initPage), m_nextPage);
            }

            // Only set after every adapter bind coroutine has finished.
            m_initialized = true;

            if (onPageChanged != null)
                onPageChanged(this);
        }
        private System.Collections.IEnumerator init_page(int id, PageType pageView)
        {
            pageView.pageId = id;
            yield return pagerAdapter.bind_page_view_coroutine(id, pageView);
        }

        private void bind_page(int id, PageType pageView)
        {
            pageView.pageId = id;
            pagerAdapter.bind_page_view(id, pageView);
        }
        private void bind_prev_page()
        {
            if (has_prev_page())
            {
                bind_page(pagerAdapter.get_prev_page(currentPageId), m_prevPage);
            }
        }
        private void bind_next_page()
        {
            if (has_next_page())
            {
                bind_page(pagerAdapter.get_next_page(currentPageId), m_nextPage);
            }
        }

        /// <summary>
        /// m_reverse flips which side of the current page the previous and next pages lie on.
        /// </summary>
        private float pagingDir { get { return m_reverse ? -1f : 1f; } }

        /// <summary>
        /// 現在画面中央に表示されているページがposの位置にあると仮定して、前後のページを配置する
        /// </summary>
        private void set_page_pos(float pos)
        {
            float pageWidth = get_page_width(m_currentPage);

            set_page_pos(m_currentPage, pos);

            // Example: width 800, offset 20, not reversed, pos 0 gives prev at -820 and next at
            // +820; with m_reverse they trade places.
            float distance = (pageWidth + m_pageOffset) * pagingDir;
            set_page_pos(m_prevPage, pos - distance);
            set_page_pos(m_nextPage, pos + distance);
        }

        /// <summary>
        /// (::dir == posDir)の時は NEXT->CURRENT->PREV へスワップ、
        /// (::dir == negDir)の時は PREV->CURRENT->NEXT　へスワップ
        /// </summary>
        private void swap_page(float dir)
        {
            // Example with pagingDir 1 and dir 1: current was moved to +820 and prev reached 0, so
            // after both swaps current is the old prev, next is the old current, and prev holds
            // the old next, which is rebound.
            if (dir * pagingDir > 0f)
            {
                // CURRENT->NEXT, PREV->CURRENT
                valretra.FkUtil.swap(ref m_currentPage, ref m_nextPage);
                valretra.FkUtil.swap(ref m_prevPage, ref m_currentPage);

                bind_prev_page();
            }
            else
            {
                // CURRENT->PREV, NEXT->CURRENT
                valretra.FkUtil.swap(ref m_currentPage, ref m_prevPage);
                valretra.FkUtil.swap(ref m_nextPage, ref m_currentPage);

                bind_next_page();
            }

            Resources.UnloadUnusedAssets();
        }

        /* off interfaces */ 
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_onSnapping)
                return;

            // Starts from the position before this event's delta, so the movement reported with
            // this first event is counted by later drag events.
            m_dragStartPos = get_vector_axis(screen_to_ui_space(eventData.position - eventData.delta));

            m_onDragging = true;

            m_dragOnCurrentFrame = 0f;
            m_dragMoveFilter.reset(0f);
        }
        public void OnDrag(PointerEventData eventData)
        {
            m_dragOnCurrentFrame += on_pointer_move(eventData);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            m_dragOnCurrentFrame += on_pointer_move(eventData);
        
            update_flick_velocity();

            // Dividing the filtered per-frame movement by the frame time gives a speed in UI units
            // per second.
            float velocity = m_dragMoveFilter.get_value() / Time.deltaTime;

            if (m_onDragging && (!m_onSnapping))
                start_snap(velocity);
        }
        public void LateUpdate()
        {
            // Pushes the accumulated movement into the filter every frame, including zero on
            // frames without drag events, so the velocity decays while the pointer rests.
            update_flick_velocity();
        }

        // because drag event have lag compared with frame-rate of the game
        // to update drag-filter in every frame, you should call this func per-frame
        private void update_flick_velocity()
        {
            m_dragMoveFilter.update(m_dragOnCurrentFrame);
            m_dragOnCurrentFrame = 0f;
        }

        private float on_pointer_move(PointerEventData eventData)
        {
            if (!m_onDragging || m_onSnapping)
                return 0f;

            float pos = get_vector_axis(screen_to_ui_space(eventData.position));

            float relative_pos = pos - m_dragStartPos;

            // Dragging toward a side with no page pins the offset at zero and moves the start
            // point, so turning back responds at once instead of after undoing the excess.
            if ((!has_prev_page() && relative_pos * pagingDir > 0f)
                || (!has_next_page() && relative_pos * pagingDir < 0f))
            {
                relative_pos = 0f;
                m_dragStartPos = pos;
            }

            // Limits the offset to one page width while keeping its sign; with width 800, -950
            // becomes -800.
            relative_pos = valtedor.ValteDorUtil.abs_clamp(relative_pos, get_page_width(m_currentPage));

            // The returned value is how far the current view moved since the previous call, which
            // is what the flick filter sums.
            var added = relative_pos - get_page_pos(m_currentPage);

            set_page_pos(relative_pos);
            return added;
        }

        private void start_snap(float velocity)
        {
            m_onDragging = false;

            float width = get_page_width(m_currentPage);
            float x0 = get_page_pos(m_currentPage);
            // Projects the position 0.12 seconds ahead. For example, with width 800, x0 -300 and
            // velocity -1000, xt is -420, which is past half a width, so the page turns toward -1.
            // With velocity -500, xt is -360 and the page snaps back.
            float xt = x0 + velocity * 0.12f;

            // A flick that would carry the page back across the origin, or a projection short of
            // half a width, keeps the same page.
            if ((x0 < 0f && xt > 0f)
                || (x0 > 0f && xt < 0f)
                || (Mathf.Abs(xt) < width * 0.5f))
            {
                // ページをめくらずに戻す
                snap_back(velocity);
            }
            else
            {
                // dir follows the side the page was thrown toward; swap_page maps it to prev or
                // next through pagingDir.
                float dir = xt < 0f ? -1f : 1f;
                snap_to_neighbour(dir, velocity);
            }
        }

        private void snap_to_neighbour(float dir, float v0)
        {
            if (!m_onSnapping)
            {
                m_onSnapping = true;

                float x0 = get_page_pos(m_currentPage);
                // The target is one page width plus m_pageOffset away, where set_page_pos spaces
                // the neighbour.
                float xt = (get_page_width(m_currentPage) + m_pageOffset) * dir;

                StartCoroutine(snap_impl(dir, v0, x0, xt));
            }
        }
        private void snap_back(float velocity)
        {
            if (!m_onSnapping)
            {
                m_onSnapping = true;

                float x0 = get_page_pos(m_currentPage);
                float xt = 0f;

                StartCoroutine(snap_impl(0f, velocity, x0, xt));
            }
        }

        private System.Collections.IEnumerator snap_impl(float dir, float v0, float x0, float xt)
        {
            // Duration grows with the square of the distance as a share of the page width. For
            // example, m_pagingDuration 0.25, width 800 and distance 400 give ratio 0.5 and a raw
            // duration of 0.0625.
            float ratio = Mathf.Abs(x0 - xt) / get_page_width(m_currentPage);
            float duration = m_pagingDuration * ratio * ratio;

            if (!valtedor.ValteDorUtil.near_zero(duration))
            {
                // Short moves are raised to 40% of m_pagingDuration; 0.0625 becomes 0.1 in the
                // example. The acceleration then solves x0 + v0·d + ½·a·d² = xt for a, so the
                // start speed matches the flick.
                duration = Mathf.Max(duration, m_pagingDuration * 0.4f);

                // 初速v0から、duration秒でxtへ到達する等加速度
                float accel = 2f * (xt - x0 - v0 * duration) / (duration * duration);

                // Fires only for page turns, and is skipped when the move is too small to animate.
                if (onPageChanging != null && dir != 0f)
                    onPageChanging(this);

                // Starts one frame in, since the view already stands at x0.
                float t = Time.deltaTime;
                while (t < duration)
                {
                    float x = 0.5f * accel * t * t + v0 * t + x0;

                    // 目標位置を通り過ぎたら打ち切る
                    if (Mathf.Sign(xt - x0) != Mathf.Sign(xt - x))
                        break;

                    // Stopping at the first overshoot keeps the view from passing the target
                    // before the final set below.
                    set_page_pos(x);

                    t += Time.deltaTime;
                    yield return null;
                }
            }

            // 残ったエラーを補正する
            set_page_pos(xt);
            eventSystem.enabled = true;

            // After the view reaches xt the neighbour is exactly at the origin, so the swap and
            // the reset to 0 below leave the screen unchanged while restoring the rest layout.
            if (dir != 0f)
                swap_page(dir);

            set_page_pos(0f);

            // Clearing this allows drags and page_to_prev or page_to_next calls again.
            m_onSnapping = false;

            if (onPageChanged != null && dir != 0f)
                onPageChanged(this);
        }

        /// <summary>
        /// Converts through the camera tagged MainCamera, which is looked up once and cached in
        /// m_camera; only the x and y of the world point are kept.
        /// </summary>
        protected Vector2 screen_to_ui_space(Vector2 pt)
        {
            valretra.FkUnityUtil.get_cached_component_with_tag("MainCamera", ref m_camera);
            return m_camera.ScreenToWorldPoint(pt);
        }
    }
}
