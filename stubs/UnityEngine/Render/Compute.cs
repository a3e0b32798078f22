// Stand-in for UnityEngine's ComputeShader, ComputeBuffer and ComputeBufferType (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>What a compute buffer is used for.</summary>
    public enum ComputeBufferType
    {
        Default = 0,
        IndirectArguments = 256
    }

    /// <summary>A GPU buffer stand-in: count and a copy of the last data set.</summary>
    public sealed class ComputeBuffer
    {
        internal Array m_Data;

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default)
        {
        }

        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            this.count = count;
        }

        public int count { get; }

        public void SetData(Array data) => m_Data = (Array)data.Clone();

        public void SetData<T>(List<T> data) where T : struct => m_Data = data.ToArray();

        /// <summary>Frees the buffer (its data is dropped).</summary>
        public void Release() => m_Data = null;
    }

    /// <summary>
    /// A compute shader stand-in: its kernels are declared by the host (AddKernel, as the shader
    /// asset would define them); parameters are stored and each Dispatch is recorded.
    /// </summary>
    public sealed class ComputeShader : Object
    {
        /// <summary>One recorded Dispatch call.</summary>
        public sealed class DispatchRecord
        {
            public string Kernel;
            public int ThreadGroupsX;
            public int ThreadGroupsY;
        }

        private readonly List<(string name, uint x, uint y, uint z)> m_Kernels = new List<(string, uint, uint, uint)>();
        private readonly PropertyValues m_Values = new PropertyValues();
        private readonly List<PropertyValues> m_KernelValues = new List<PropertyValues>();

        /// <summary>Every Dispatch call so far, in order.</summary>
        public readonly List<DispatchRecord> Dispatches = new List<DispatchRecord>();

        /// <summary>Host hook: declares a kernel and its thread group size; returns its index.</summary>
        public int AddKernel(string name, uint x, uint y, uint z)
        {
            m_Kernels.Add((name, x, y, z));
            m_KernelValues.Add(new PropertyValues());
            return m_Kernels.Count - 1;
        }

        /// <summary>Index of a kernel; throws ArgumentException for an unknown name, as Unity does.</summary>
        public int FindKernel(string name)
        {
            int index = m_Kernels.FindIndex(k => k.name == name);
            if (index < 0)
            {
                throw new ArgumentException("Kernel '" + name + "' not found.");
            }
            return index;
        }

        public void GetKernelThreadGroupSizes(int kernelIndex, out uint x, out uint y, out uint z)
        {
            (_, x, y, z) = m_Kernels[kernelIndex];
        }

        public void SetInt(string name, int val) => m_Values.Set(name, val);

        public void SetFloat(string name, float val) => m_Values.Set(name, val);

        public void SetVector(string name, Vector4 val) => m_Values.Set(name, val);

        public void SetMatrix(string name, Matrix4x4 val) => m_Values.Set(name, val);

        public void SetTexture(int kernelIndex, string name, Texture texture) => m_KernelValues[kernelIndex].Set(name, texture);

        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) => m_KernelValues[kernelIndex].Set(name, buffer);

        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
            Dispatches.Add(new DispatchRecord
            {
                Kernel = m_Kernels[kernelIndex].name,
                ThreadGroupsX = threadGroupsX,
                ThreadGroupsY = threadGroupsY
            });
        }
    }
}
