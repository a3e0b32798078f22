using System.Collections.Generic;
using System.Linq;
using CommonUtility;
using debrisEye;
using UnityEngine;
using VContainer;

/// <summary>
/// Memo tab of the playback panel: lists the memos of the selected memo pin, one cell each.
/// </summary>
public class PsPlayController_MemoView : PsPlayController_ScrollViewBase
{
    [SerializeField] private Transform _content;

    private readonly List<PsMemoListCell> _cells = new();
    private PsMemoListCellFactory _cellFactory;
    private DBaccessManager _dbAccessManager;
    private string _pinId;

    [Inject]
    public void Construct(PsMemoListCellFactory cellFactory, DBaccessManager dbAccessManager)
    {
        _cellFactory = cellFactory;
        _dbAccessManager = dbAccessManager;
    }

    /// <summary>
    /// Shows the memos stored for the pin with this id.
    /// </summary>
    public void Select(string id)
    {
        _pinId = id;
        SetDirty();
        Show();
    }

    public override float PrefferdWidth()
    {
        return _cells.Select(c => c.PrefferdWidth()).DefaultIfEmpty(0).Max();
    }

    protected override void Rebuild()
    {
        // The old cells are destroyed at the end of the frame, so only the new ones are kept
        // in the list.
        BaseScript.DeleteChildrenOf(_content);
        _cells.Clear();
        foreach (MemoTableAccessor memo in _dbAccessManager.SelectqueryforMemo(_pinId))
        {
            _cells.Add(_cellFactory.Create(memo, _content));
        }
    }
}
