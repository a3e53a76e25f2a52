/*
 * Lets the user choose a configuration for each project row in a combo column, then hands the
 * chosen set to the shared Controller. Combo edits are committed as soon as they change, so
 * CellValueChanged runs at once and enables Export only while some row holds a real configuration.
 * Export collects those configurations, makes the first one current and fires the PreviewOk
 * transition; Cancel exits the application.
 */
namespace CymeRel;

public partial class PreviewControl : UserControl
{
    /// <summary>
    /// Sentinel choice meaning the project is left out; rows holding it are treated like rows with
    /// no value.
    /// </summary>
    private static readonly ProjectConfig NotExportedProjectConfig = new ProjectConfig
        { ConfigurationName = "(not exported)" };

    public PreviewControl()
    {
        InitializeComponent();
        _previewGrid.CurrentCellDirtyStateChanged += CurrentCellDirtyStateChanged;
        _previewGrid.CellValueChanged += CellValueChanged;
    }

    private void ExportButtonClick(object sender, EventArgs e)
    {
        var controller = Controller.Instance;
        controller.SelectedProjectConfigs.Clear();
        for (var i = 0; i < _previewGrid.Rows.Count; i++)
        {
            var cell = (DataGridViewComboBoxCell)_previewGrid.Rows[i].Cells["ConfigurationColumn"];
            var projectConfig = (ProjectConfig)cell.Value;
            if (projectConfig != null && projectConfig != NotExportedProjectConfig)
                controller.SelectedProjectConfigs.Add(projectConfig);
        }

        // The first collected configuration becomes the current one.
        controller.SelectedProjectConfig = controller.SelectedProjectConfigs[0];
        controller.FireTransitionEvent(TransitionEvent.PreviewOk);
    }

    private void CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
        if (_previewGrid.IsCurrentCellDirty) _previewGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void CellValueChanged(object sender, EventArgs e)
    {
        for (var i = 0; i < _previewGrid.Rows.Count; i++)
        {
            var cell = (DataGridViewComboBoxCell)_previewGrid.Rows[i].Cells["ConfigurationColumn"];
            var projectConfig = (ProjectConfig)cell.Value;
            if (projectConfig == null || projectConfig == NotExportedProjectConfig) continue;
            _exportButton.Enabled = true;
            return;
        }

        _exportButton.Enabled = false;
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
        Application.Exit();
    }
}
