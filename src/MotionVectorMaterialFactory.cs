/*
 * Finds the hidden motion-vector shader on first use, caches it in a static field, and builds new
 * materials from it.
 */
using UnityEngine;

public class MotionVectorMaterialFactory
{
  private static Shader m_motionVectorShader;

  public static Shader MotionVectorShader
  {
    get
    {
      // Unity's bool check also counts a destroyed shader as missing, so it is found again.
      if (!m_motionVectorShader)
        m_motionVectorShader = Shader.Find("Hidden/Motion Vectors");
      return m_motionVectorShader;
    }
  }

  public static Material NewMaterial()
  {
    return new Material(MotionVectorShader);
  }
}
