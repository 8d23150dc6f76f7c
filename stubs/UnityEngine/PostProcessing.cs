// Stand-in for the Unity engine's post-processing package, not the package itself: the profile and
// the models' settings that AmbianceManager reads and writes, as plain state.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public VignetteModel vignette = new VignetteModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public GrainModel grain = new GrainModel();
    }

    /// <summary>
    /// Each model here holds only one settings value, with no enabled switch, where the package's
    /// models have an enabled switch and more settings fields.
    /// </summary>
    public class ChromaticAberrationModel
    {
        public Settings settings { get; set; }
        [Serializable] public struct Settings { public float intensity; }
    }

    public class VignetteModel
    {
        public Settings settings { get; set; }
        [Serializable] public struct Settings { public float intensity; }
    }

    public class AmbientOcclusionModel
    {
        public Settings settings { get; set; }
        [Serializable] public struct Settings { public float intensity; }
    }

    public class GrainModel
    {
        public Settings settings { get; set; }
        [Serializable] public struct Settings { public float intensity; }
    }

    public class ColorGradingModel
    {
        public Settings settings { get; set; }
        [Serializable] public struct Settings { public BasicSettings basic; }
        [Serializable] public struct BasicSettings { public float saturation; }
    }
}
