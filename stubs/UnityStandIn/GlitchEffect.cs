// Stands in for the GlitchEffect image effect, a renderer that is not here: it keeps only what
// CameraManager sets.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
	public float intensity;
}
