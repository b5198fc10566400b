/// <summary>
/// Shows or hides a view's highlight by index through IHighlightable.GetHighlight.
/// </summary>
public static class UIUtil
{
    public static void HighlightTarget(IHighlightable target, int index)
    {
        target.GetHighlight(index).SetActive(true);
    }

    public static void UnHighlightTarget(IHighlightable target, int index)
    {
        target.GetHighlight(index).SetActive(false);
    }
}
