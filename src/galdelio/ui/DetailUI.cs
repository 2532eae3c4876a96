/*
 * Detail form opened over another form. open installs a DetailPagerAdapter for the given books and
 * start index, starts the open transition with input disabled and suspends the caller.
 * close_this_form animates out, then resumes the caller and closes itself. The inherited open and
 * open_menu overrides are empty, so this form is used only through the three-argument open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using valretra;
using galdelio.data;
using galdelio.ads;

namespace galdelio.ui {
    [RequireComponent(typeof(Canvas))]
    public class DetailUI : UIFormBase {
        [SerializeField]
        DetailPager m_pager;
        /// <summary>
        /// このフォームをコールしたフォーム
        /// </summary>
        UIFormBase m_caller;


        /// <summary>
        /// m_caller must be non-null: it is suspended here and resumed when the form closes.
        /// </summary>
        public void open(UIFormBase caller, IList<BookDef> items, int pos) {
            m_caller = caller;
            m_pager.set_adapter(new DetailPagerAdapter(items, pos));
            set_event_system_enable(false);
            StartCoroutine(open_form_sub(null, caller, false));
            m_caller.suspend(true);
        }

        public void close_this_form() {
            set_event_system_enable(false);
            StartCoroutine(
                close_form_sub(
                    (x)=>{
                        // Each horizontal position produced by the close transition is applied to
                        // this form.
                        anchoredPositionX = x;
                    },
                    ()=>{
                        m_caller.suspend(false);
                        close();
                    }
                )
            );
        }

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
        }

        public override void open_menu() {
        }
    }
}
