/*
 * Keeps a list of back-button handlers in which the last entry is the one in effect. The page's
 * custom action is pinned at index 0, under every popup, and popup and block entries are appended
 * at the end. A popup with a nonzero hash is added only once, while hash 0 entries may repeat.
 * Blocking appends a no-op entry, which becomes current until it is removed or another entry is
 * added after it.
 */
using System.Diagnostics.CodeAnalysis;
using veldeRen.Services.Interfaces;

namespace veldeRen.Services;

[ExcludeFromCodeCoverage]
public class PageBehaviorService : IPageBehaviorService
{
    private const int DefaultPopupBackButtonHash = 0;
    private const int PageBackButtonHash = -1;
    private const int PageBlockHash = -2;

    private readonly List<(int, Action)> _previousActions = [];

    /// <summary>
    /// On an empty list this yields the default tuple, so GetCurrentBackButtonAction returns null.
    /// </summary>
    private (int Hash, Action Action) CurrentBackButtonAction => _previousActions.LastOrDefault();

    public void InsertPageCustomBackButtonAction(Action action)
    {
        if (_previousActions.Any(x => x.Item1 == PageBackButtonHash))
        {
            return;
        }

        // Inserting at index 0 keeps the page action beneath all popups, so it is current only
        // once every other entry is gone.
        _previousActions.Insert(0, (PageBackButtonHash, action));
    }

    public void AddSystemBackButtonAction(Action action, int popupHash = DefaultPopupBackButtonHash)
    {
        if (popupHash == DefaultPopupBackButtonHash)
        {
            _previousActions.Add((DefaultPopupBackButtonHash, action));
            return;
        }

        if (_previousActions.Any(x => x.Item1 == popupHash))
        {
            return;
        }

        _previousActions.Add((popupHash, action));
    }

    public Action GetCurrentBackButtonAction()
    {
        return CurrentBackButtonAction.Action;
    }

    public void RemovePageCustomBackButtonAction()
    {
        if (_previousActions.Count == 0 || !HasPageCustomBackButtonAction())
        {
            return;
        }

        _previousActions.RemoveAt(0);
    }

    public void ResetToPreviousBackButtonAction()
    {
        if (_previousActions.Count == 0)
        {
            return;
        }

        _previousActions.RemoveAt(_previousActions.Count - 1);
    }

    public void ResetToPreviousBackButtonAction(int indexOfPopup)
    {
        if (_previousActions.Count == 0)
        {
            return;
        }

        // The caller's index counts popups only, so it shifts past the page slot: with a page
        // action present, popup index 1 removes entry 2.
        int newIndex = HasPageCustomBackButtonAction() ? indexOfPopup + 1 : indexOfPopup;

        if (newIndex > _previousActions.Count - 1)
        {
            return;
        }

        _previousActions.RemoveAt(newIndex);
    }

    public void RemoveAllPopupsActions()
    {
        // Block entries are removed here as well, since only the page hash is kept.
        _previousActions.RemoveAll(x => x.Item1 is not PageBackButtonHash);
    }

    public void BlockPageBackButtonAction()
    {
        if (_previousActions.Any(x => x.Item1 == PageBlockHash))
        {
            return;
        }

        _previousActions.Add((PageBlockHash, () => { }));
    }

    public void UnblockPageBackButtonAction()
    {
        _previousActions.RemoveAll(x => x.Item1 == PageBlockHash);
    }

    private bool HasPageCustomBackButtonAction()
    {
        if (_previousActions.Count == 0)
        {
            return false;
        }

        return _previousActions[0].Item1 == PageBackButtonHash;
    }
}
