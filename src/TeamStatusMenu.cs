/*
 * Lets the user browse owned uniforms, one per column in a horizontal table, and make the selected
 * one active. Refresh rebuilds the columns from the owned uniform IDs. While the menu is shown,
 * selection changes, left and right clicks and the uniform click all lead to OnSelectionChanged,
 * which records the selected uniform and switches between three panels: owned, active and get
 * more. The handler is subscribed on enter and removed on exit, so it runs only while the menu is
 * visible.
 */
using System;
using Zenmetor.Localization;
using Zenmetor.RuntimeContent;

public class TeamStatusMenu : ShellMenu
{
    /// <summary>
    /// Panel shown for an owned uniform that is not active, when more than one is owned.
    /// </summary>
    public UnityEngine.GameObject ownedRoot;
    /// <summary>
    /// Panel shown for the active uniform when more than one is owned.
    /// </summary>
    public UnityEngine.GameObject activeRoot;
    /// <summary>
    /// Panel shown when at most one uniform is owned.
    /// </summary>
    public UnityEngine.GameObject getMoreRoot;
    public UIXTable table;
    public UnityEngine.GameObject uniformPrefab;
    public UnityEngine.GameObject NetworkIndicator;
    public UILabel uniformTypeLabel;

    /// <summary>
    /// Uniform last selected in the table; OnUniformClick makes it the active one.
    /// </summary>
    private Uniform _uniform;

    public override void Init()
    {
        base.Init();

        Refresh();
    }

    public override void OnEnter() {
        base.OnEnter();
        
        table.SelectionChangeEvent += OnSelectionChanged;

        NetworkIndicator.SetActive(false);

        // Runs once on entry so the panels match the current selection before any input.
        OnSelectionChanged();
    }

    public override void OnExit() {
        base.OnExit();

        // Removing the handler added in OnEnter stops a second subscription from piling up on
        // re-entry.
        table.SelectionChangeEvent -= OnSelectionChanged;
    }

    public override void Refresh()
    {
        base.Refresh();

        table.Clear();

        Configuration uniformConfig = AppManager.Instance.StorageManager.Configuration;
        UserData userData = AppManager.Instance.StorageManager.UserData;

        // One column per owned uniform, in the owned list's order.
        foreach (string id in userData.UniformsOwned.Items)
        {
            Uniform uniform = uniformConfig.Uniforms.GetByID(id);

            AddUniformItem(uniform);
        }
    }

    /// <summary>
    /// Each uniform gets its own new column keyed by its ID, so the selected column's ID identifies
    /// the uniform.
    /// </summary>
    private void AddUniformItem(Uniform uniform)
    {
        UnityEngine.GameObject anInstance = (UnityEngine.GameObject)Instantiate(uniformPrefab);
        if (anInstance != null)
        {
            int aCol = table.AddColumn();
            table.AddItem(anInstance, aCol, uniform.ID);

            UniformItem anItem = anInstance.GetComponent<UniformItem>();

            // Refresh passes only owned uniforms, so this is true for every item it builds.
            bool isOwned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniform.ID);
            
            anItem.Set(uniform, isOwned, null);
        }
    }

    public void OnUniformClick()
    {
        // The sound plays only when the selection differs from the active uniform. The uniform is
        // stored and saved in either case, then the panels update to show it as active.
        if (AppManager.Instance.StorageManager.UserData.ActiveUniform != _uniform)
        {
            AppManager.Instance.GameSoundManager.PlayHitBall(UnityEngine.Vector3.zero);
        }
        AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;
        AppManager.Instance.StorageManager.SaveActiveUniform(null);

        OnSelectionChanged();
    }

    public void OnGetMoreClick()
    {
        parent.StoreUniformsPressed();
    }

    /// <summary>
    /// Moves the selection one column left; on column 0 nothing happens and no sound plays.
    /// </summary>
    public void OnLeftClick()
    {
        int aCol = table.GetSelectedColumn();
        if (aCol > 0)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(UnityEngine.Vector3.zero);
            table.SetSelection(aCol - 1, 0, true);
        }
    }

    /// <summary>
    /// Moves one column right unless already on the last; with 3 columns, a click on column 2 does
    /// nothing.
    /// </summary>
    public void OnRightClick()
    {
        int aCol = table.GetSelectedColumn();
        if (aCol < table.GetColumnsCount() - 1)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(UnityEngine.Vector3.zero);
            table.SetSelection(aCol + 1, 0, true);
        }
    }

    /// <summary>
    /// A selected ID missing from the owned list logs an error and leaves the panels and _uniform
    /// unchanged. With more than one uniform owned, the panels show whether the selection is
    /// active; otherwise the get more panel shows.
    /// </summary>
    public void OnSelectionChanged()
    {
        string uniformId = table.GetSelectedItemId() as string;

        if (!AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniformId))
        {
            UnityEngine.Debug.LogError("StoreUniformsMenu: uniform ID " + uniformId + " not found in configuration!");
            return;
        }
        else
        {
            Uniform uniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(uniformId);
            if (uniform != null)
            {
                _uniform = uniform;

                if (uniformTypeLabel != null)
                {
                    uniformTypeLabel.text = Strings.GetString(uniform.Type);
                }
            }
        }

        // A single owned uniform always leads to the get more panel, whether or not it is active.
        bool multipleUniforms = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Count > 1;

        if (multipleUniforms)
        {
            Uniform uniform = AppManager.Instance.StorageManager.Configuration.Uniforms.GetByID(uniformId);
            if (uniform != null)
            {
                if (uniformTypeLabel != null)
                {
                    uniformTypeLabel.text = Strings.GetString(uniform.Type);
                }

                // Compared by ID against the stored active uniform ID.
                bool active = AppManager.Instance.StorageManager.UserData.ActiveUniformID.Equals(uniformId);

                if (active)
                {
                    if (ownedRoot != null)
                    {
                        ownedRoot.SetActive(false);
                    }

                    if (getMoreRoot != null)
                    {
                        getMoreRoot.SetActive(false);
                    }

                    if (activeRoot != null)
                    {
                        activeRoot.SetActive(true);
                    }
                }
                else
                {
                    if (ownedRoot != null)
                    {
                        ownedRoot.SetActive(true);
                    }

                    if (getMoreRoot != null)
                    {
                        getMoreRoot.SetActive(false);
                    }

                    if (activeRoot != null)
                    {
                        activeRoot.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (ownedRoot != null)
            {
                ownedRoot.SetActive(false);
            }

            if (getMoreRoot != null)
            {
                getMoreRoot.SetActive(true);
            }

            if (activeRoot != null)
            {
                activeRoot.SetActive(false);
            }
        }
    }
}
