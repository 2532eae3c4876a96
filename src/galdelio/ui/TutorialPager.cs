/*
 * Horizontal pager that serves as its own adapter. Page ids index m_images, and each page is bound
 * to the sprite at its id. Page-change callbacks are forwarded to TutorialUI. A tap that barely
 * moves goes to the next page, or on the last page triggers the tutorial's exit action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using lanralin;

namespace galdelio.ui {
    public class TutorialPager : lanralin.HorizontalPager<TutorialPage>, lanralin.PagerAdapter<TutorialPage>, IPointerClickHandler {
        [SerializeField]
        TutorialUI m_tutorialUI;

        [SerializeField]
        TutorialPage m_pageTemplate;

        [SerializeField]
        Sprite[] m_images;

        protected override TutorialPage pageTemplate {
            get {
                return m_pageTemplate;
            }
        }

        protected override PagerAdapter<TutorialPage> pagerAdapter {
            // Returns itself, so the navigation and bind methods below serve as the adapter.
            get { return this; }
        }

        protected override lanralin.Pager<TutorialPage>.OnPagerAction onPageChanged {
            get { return m_tutorialUI.on_page_changed; }
        }

        protected override lanralin.Pager<TutorialPage>.OnPagerAction onPageChanging {
            get { return m_tutorialUI.on_page_changing; }
        }

        public bool has_prev_page(int id) {
            return id > 0;
        }

        public bool has_next_page(int id) {
            // With 5 images the ids run 0..4, and id 4 has no next page.
            return (id + 1) < m_images.Length;
        }

        public int  get_prev_page(int id) {
            return id - 1;
        }

        public int get_next_page(int id) {
            return id + 1;
        }

        public int get_initial_page() {
            return 0;
        }

        public void bind_page_view(int id, TutorialPage pageView) {
            pageView.set_image(m_images[id]);
        }

        public IEnumerator bind_page_view_coroutine(int id, TutorialPage pageView) {
            pageView.set_image(m_images[id]);
            yield return null;
        }

        public void OnPointerClick(PointerEventData eventData) {
            // Accepts only pointer id 0 or the left mouse button; other pointers and buttons are
            // ignored.
            if(eventData.pointerId == 0 || eventData.pointerId == PointerInputModule.kMouseLeftId) {
                // Counts as a tap only if the pointer moved less than 32 pixels between press and
                // release, so swiping to change pages doesn't also count as a click.
                if((eventData.pressPosition - eventData.position).magnitude < 32) {
                    // This parameterless has_next_page is the pager's own method, not the adapter
                    // overload above.
                    if(has_next_page()) {
                        page_to_next();
                    }
                    else {
                        // On the last page a tap acts like pressing the visible exit button.
                        m_tutorialUI.on_click_final_page();
                    }
                }
            }
        }
    }
}
