/*
 * A StateMachineBehaviour that, whenever its animator state is entered, moves the animator's
 * GameObject to the end of its parent's child list so it draws above its siblings.
 */
using UnityEngine;


public class ButtonAnimStatePressed : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // どうも、setasfirstsiblingを連続した場合のUIのメッシュの構成間違いがあるようで、
        // かつオブジェクトをdeactiveにすればバグが消えるくらいしか回避方法が思いつかないのでlastsiblingにする様変更
        // https://answers.unity.com/questions/1250483/rect-transform-setassiblitng-displays-buggy-mesh.html
        animator.gameObject.transform.SetAsLastSibling();
    }
}
