/*
 * Spins a rigidbody wheel about its local X axis with the Up and Down arrow keys. Its spin is sent
 * to a material's _MotionAmount shader property, clamped to plus or minus 0.25.
 */
using UnityEngine;
public class ExampleWheelController : MonoBehaviour
{
  public float acceleration;
  public Renderer motionVectorRenderer;
  private Rigidbody m_Rigidbody;

  private void Start()
  {
    this.m_Rigidbody = this.GetComponent<Rigidbody>();
    this.m_Rigidbody.maxAngularVelocity = 100f;
  }

  private void Update()
  {
    if (Input.GetKey(KeyCode.UpArrow))
      this.m_Rigidbody.AddRelativeTorque(new Vector3(-1f * this.acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
    else if (Input.GetKey(KeyCode.DownArrow))
      this.m_Rigidbody.AddRelativeTorque(new Vector3(1f * this.acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
    // The value is negated and divided by 100, so an angular velocity x of -40 rad/s gives 0.4,
    // which the clamp below lowers to 0.25.
    float motionAmount = (float) (-(double) this.m_Rigidbody.angularVelocity.x / 100.0);
    if (!((UnityEngine.Object) this.motionVectorRenderer != (UnityEngine.Object) null))
      return;
    this.motionVectorRenderer.material.SetFloat(ExampleWheelController.Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
  }

  private static class Uniforms
  {
    internal static readonly int _MotionAmount = Shader.PropertyToID(nameof (_MotionAmount));
  }
}
