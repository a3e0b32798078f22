using System;
using UnityEngine;
using UnityEngine.UI;
using VContainer;

/// <summary>
/// Dose tab of the playback panel: shows the name and the average, max and min values of the
/// selected dose pin.
/// </summary>
public class PsPlayController_DoseView : PsPlayController_ScrollViewBase
{
    [SerializeField] private Text _text;

    private DBaccessManager _dbAccessManager;
    private string _doseId;

    [Inject]
    public void Construct(DBaccessManager dbAccessManager)
    {
        _dbAccessManager = dbAccessManager;
    }

    /// <summary>
    /// Shows the dose pin with this id. A pin that is still being added has no row yet, and the
    /// tab is left empty.
    /// </summary>
    public void Select(string id)
    {
        _doseId = id;
        SetDirty();
        Show();
    }

    public override float PrefferdWidth()
    {
        return _text.preferredWidth + 100;
    }

    protected override void Rebuild()
    {
        DoseTableAccessor dose = _dbAccessManager.SelectDose(_doseId);
        _text.text = dose == null
            ? ""
            : dose.name + Environment.NewLine
              + "Average : " + dose.average + Environment.NewLine
              + "Max : " + dose.max_value + Environment.NewLine
              + "Min : " + dose.min_value;
    }
}
