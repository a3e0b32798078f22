using UnityEngine;

/// <summary>
/// Base of the playback panel's tab views. The content is rebuilt by Show only after SetDirty,
/// and PrefferdWidth gives the width the content needs for its widest row.
/// </summary>
public abstract class PsPlayController_ScrollViewBase : MonoBehaviour
{
    private bool _isDirty = true;

    public void SetDirty()
    {
        _isDirty = true;
    }

    public void Show()
    {
        if (!_isDirty)
        {
            return;
        }
        _isDirty = false;
        Rebuild();
    }

    public abstract float PrefferdWidth();

    /// <summary>
    /// Fills the view's content from the current data.
    /// </summary>
    protected abstract void Rebuild();
}
