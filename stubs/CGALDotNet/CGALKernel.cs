// Stand-in for CGALDotNet's kernel markers (CGALDotNet, a C# wrapper of CGAL, not available here).

namespace CGALDotNet
{
    /// <summary>Base of the kernel markers that select the number type of a CGAL object.</summary>
    public abstract class CGALKernel
    {
    }

    /// <summary>Exact predicates, inexact constructions: here plain double arithmetic.</summary>
    public sealed class EIK : CGALKernel
    {
    }
}
