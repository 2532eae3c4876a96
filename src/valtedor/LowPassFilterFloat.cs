/*
 * Fixed-coefficient recursive filter for one float. update shifts the last four inputs and
 * outputs, then forms a weighted sum of current and past inputs minus weighted past outputs.
 */
using UnityEngine;

namespace valtedor {
  public class LowPassFilterFloat {
    readonly float[] m_A = new float[] { 0.098531164f, 0.295593470f, 0.295593470f, 0.098531164f };

    readonly float[] m_B = new float[] { 0.000000000f, -0.577240500f, 0.421787050f, -0.056297235f };

    float[] m_inputs = new float[4];

    float[] m_outputs = new float[4];

    public LowPassFilterFloat() {
    }

    /// <summary>
    /// Fills the whole history with one value. The sum of A (≈0.788) minus the sum of B (≈-0.212)
    /// is about 1, so a constant input equal to value stays at value.
    /// </summary>
    public void reset( float value = 0.0f ) {
      for ( int i = 0; i < 4; ++i ) {
        m_inputs[i] = value;
        m_outputs[i] = value;
      }
    }

    public float update( float input ) {
      for ( int i = 3; i > 0; --i ) {
        m_inputs[i] = m_inputs[i - 1];
        m_outputs[i] = m_outputs[i - 1];
      }

      m_inputs[0] = input;
      float result = 0.0f;
      for ( int i = 0; i < 4; ++i ) {
        // B[0] is zero, so outputs[0], which still holds the previous output at this point, adds
        // nothing.
        result += m_inputs[i] * m_A[i] - m_outputs[i] * m_B[i];
      }

      m_outputs[0] = result;

      return get_value();
    }

    public float get_value() {
      return m_outputs[0];
    }

    public void debug_print( string prefix ) {
    }
  }
}
