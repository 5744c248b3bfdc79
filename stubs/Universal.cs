// Stand-in for URP 2D lights: UnityEngine.Rendering.Universal.Light2D (holds what is set).
namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1f;
        public float pointLightOuterRadius = 1f;
        public Color color = Color.white;
    }
}
