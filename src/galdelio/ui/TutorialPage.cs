/*
 * Tutorial page view whose only behaviour is setting the sprite of the first Image found on itself
 * or its children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galdelio.ui {
    public class TutorialPage : lanralin.PageView {
        public void set_image(Sprite sprite) {
            GetComponentInChildren<Image>().sprite = sprite;
        }
    }
}
