// Stand-in for UnityEngine.Rendering (render pipeline events, render-state enums, Volume) and HDRP's Exposure (Unity engine and HDRP package, not rebuilt here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    /// <summary>Handle to the render context passed to pipeline callbacks (nothing is recorded in it).</summary>
    public struct ScriptableRenderContext
    {
    }

    /// <summary>Render pipeline callbacks; the host raises them with RenderFrame.</summary>
    public static class RenderPipelineManager
    {
        /// <summary>Raised after every camera of a frame has rendered.</summary>
        public static event Action<ScriptableRenderContext, List<Camera>> endContextRendering;

        /// <summary>
        /// Host hook: renders one frame for the given cameras (null: every enabled camera by depth).
        /// An exception from a callback is logged, as Unity does.
        /// </summary>
        public static void RenderFrame(List<Camera> cameras = null)
        {
            cameras = cameras ?? Camera.allCameras.ToList();
            try
            {
                endContextRendering?.Invoke(new ScriptableRenderContext(), cameras);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Whether a renderer casts shadows.</summary>
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }

    /// <summary>How a renderer is lit by light probes.</summary>
    public enum LightProbeUsage
    {
        BlendProbes = 1
    }

    /// <summary>Blend factors (values as Unity's, for shader properties set with SetInt).</summary>
    public enum BlendMode
    {
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }

    /// <summary>Which faces are culled.</summary>
    public enum CullMode
    {
        Off = 0
    }

    /// <summary>Depth/stencil comparison functions.</summary>
    public enum CompareFunction
    {
        Disabled = 0
    }

    /// <summary>Base class of volume overrides held by a VolumeProfile.</summary>
    public class VolumeComponent : Object
    {
    }

    /// <summary>A value of a volume override.</summary>
    public class VolumeParameter<T>
    {
        public VolumeParameter(T value)
        {
            this.value = value;
        }

        public T value { get; set; }
    }

    /// <summary>A float volume parameter.</summary>
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value)
        {
        }
    }

    /// <summary>A set of volume overrides (one per type).</summary>
    public class VolumeProfile : Object
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>The override of type T, if the profile has one.</summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        /// <summary>Adds a new override of type T; a profile holds at most one per type.</summary>
        public T Add<T>() where T : VolumeComponent, new()
        {
            if (components.OfType<T>().Any())
            {
                throw new InvalidOperationException("Component already exists in the volume");
            }
            var component = new T();
            components.Add(component);
            return component;
        }
    }

    /// <summary>Applies a VolumeProfile's overrides to the cameras (nothing is rendered).</summary>
    public class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
    }
}

namespace UnityEngine.Rendering.HighDefinition
{
    /// <summary>HDRP's exposure override.</summary>
    public sealed class Exposure : VolumeComponent
    {
        /// <summary>Exposure value (EV100) used in fixed mode.</summary>
        public FloatParameter fixedExposure = new FloatParameter(0f);
    }
}
