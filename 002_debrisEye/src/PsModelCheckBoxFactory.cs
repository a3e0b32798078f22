using UnityEngine;
using VContainer;
using VContainer.Unity;

public class PsModelCheckBoxFactory
{
    private readonly IObjectResolver _resolver;
    private readonly PsModelCheckBox _prefab;

    public PsModelCheckBoxFactory(IObjectResolver resolver, PsModelCheckBox prefab)
    {
        this._resolver = resolver;
        this._prefab = prefab;
    }

    public PsModelCheckBox Create(GameObject model, Transform parent)
    {
        // Created through the resolver so that injection reaches the new row.
        PsModelCheckBox ui = _resolver.Instantiate(_prefab, parent, false);
        ui.name = model.name;
        // Init runs before any listener is added, so its initial toggle state triggers none of
        // them.
        ui.Init(model);

        // Resolved once per row and captured by every handler below.
        PsPlayController ps = _resolver.Resolve<PsPlayController>();

        ui.VisibleToggle.onValueChanged.AddListener(x => {
            ps.ChangeValueOfChildren(model, x);
            ui.ShowModel(x);
        });

        ui.ClippingToggle.onValueChanged.AddListener(x => {
            // Clipping is set on the model itself, then on its children.
            ps.SetClipping(model, x);
            ps.ChangeClippingOfChildren(model, x);
        });

        ui.TitleBtn.onClick.AddListener(() =>
        {
            var hl = _resolver.Resolve<HighLightModel>();
            // All selections are cleared first. A result of 1 from SetTestMaterial leaves this row
            // unselected.
            ps.UnSelectAll();
            var isSelect = hl.SetTestMaterial(model);
            if (isSelect == 1f)
            {
                ui.UnSelect();
            }
            else
            {
                ui.Select();
            }
        });

        ui.Btn.onClick.AddListener(() =>
        {
            // The arrow state and the children's active state are switched together.
            if (ui.IsExpand)
            {
                ui.Collapse();
                ps.ChangeChildrenActive(model, false);
            }
            else
            {
                ui.Expand();
                ps.ChangeChildrenActive(model, true);
            }
        });

        return ui;
    }
}
