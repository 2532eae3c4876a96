/*
 * Eases an angle in degrees. The wrapped target is stored directly, and a SmoothStepFloat holds
 * the remaining offset springing toward zero, so value is target plus that offset.
 */
using System;
using UnityEngine;

namespace valtedor {
  [System.Serializable]
  public struct SmoothStepDegree {
    [SerializeField]
    SmoothStepFloat m_diff;

    public float value {
      get {
        return targetValue + m_diff.value;
      }
    }

    public float targetValue {
      get;
      private set;
    }

    public float spring {
      get {
        return m_diff.spring;
      }
      set {
        m_diff.spring = value;
      }
    }

    public float velocityLimit {
      get {
        return m_diff.velocityLimit;
      }
      set {
        m_diff.velocityLimit = value;
      }
    }

    public bool isStable {
      get {
        return m_diff.isStable;
      }
    }

    public float valueRad {
      get {
        return value * Mathf.Deg2Rad;
      }
    }

    public SmoothStepDegree( float s, float vLimit ) : this() {
      spring = s;
      velocityLimit = vLimit;
    }

    public SmoothStepDegree( float initialValue, float s, float limit ) : this( s, limit ) {
      reset( initialValue );
    }

    public void reset() {
      m_diff.reset();
    }

    public void reset( float target ) {
      targetValue = target;
      m_diff.reset();
    }

    /// <summary>
    /// The target moves by v and is wrapped by round_degree while the offset drops by v. value does
    /// not jump at the call, then eases by the short change v instead of across the wrap.
    /// </summary>
    public void add_target_value( float v ) {
      targetValue = ValteDorUtil.round_degree( targetValue + v );
      m_diff.value -= v;
    }

    public void update( float dt ) {
      m_diff.update( dt );
    }
  }
}
