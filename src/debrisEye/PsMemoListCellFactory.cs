using UnityEngine;
using VContainer;
using VContainer.Unity;

namespace debrisEye
{
    /// <summary>
    /// Builds memo list cells from the given cell template under the given parent, through the
    /// resolver so their injected members are filled.
    /// </summary>
    public class PsMemoListCellFactory
    {
        readonly IObjectResolver _resolver;
        readonly PsMemoListCell _cellPrefab;

        public PsMemoListCellFactory(IObjectResolver resolver, PsMemoListCell cellPrefab)
        {
            _resolver = resolver;
            _cellPrefab = cellPrefab;
        }

        public PsMemoListCell Create(MemoTableAccessor memo, Transform parent)
        {
            var cell = _resolver.Instantiate(_cellPrefab, parent, false);
            cell.SetMemo(memo);
            return cell;
        }
    }
}
