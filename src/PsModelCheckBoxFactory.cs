/*
 * Creates one PsModelCheckBox row for a model under a parent through VContainer and wires its
 * controls to the resolved PsPlayController. The visibility and clipping toggles push changes to
 * the model and its children. The title button toggles the highlight and the selection colour, and
 * the expand button shows or hides the child rows.
 */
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
        PsModelCheckBox ui = _resolver.Instantiate(_prefab, parent, false);
        ui.name = model.name;
        // Init runs before any listener is added, so its toggle writes don't reach the play
        // controller.
        ui.Init(model);

        PsPlayController playController = _resolver.Resolve<PsPlayController>();

        ui.VisibleToggle.onValueChanged.AddListener(x => {
            playController.ChangeValueOfChildren(model, x);
            ui.ShowModel(x);
        });

        ui.ClippingToggle.onValueChanged.AddListener(x => {
            playController.SetClipping(model, x);
            playController.ChangeClippingOfChildren(model, x);
        });

        ui.TitleBtn.onClick.AddListener(() =>
        {
            var highlightModel = _resolver.Resolve<HighLightModel>();
            playController.UnSelectAll();
            var alpha = highlightModel.SetTestMaterial(model);
            // The comparison is exact: only an alpha of exactly 1 counts as not highlighted.
            if (alpha == 1f)
            {
                ui.UnSelect();
            }
            else
            {
                ui.Select();
            }
        });

        ui.ExpandBtn.onClick.AddListener(() =>
        {
            if (ui.IsExpand)
            {
                ui.Collapse();
                playController.ChangeChildrenActive(model, false);
            }
            else
            {
                ui.Expand();
                playController.ChangeChildrenActive(model, true);
            }
        });

        return ui;
    }
}
