using UnityEngine;

/// <summary>
/// Glow post-effect on the main shape (the GlowComposite, GlowCmdShader and Blur shaders); it
/// only draws, so there is nothing to run here.
/// </summary>
public class GlowShape : MonoBehaviour
{
}
