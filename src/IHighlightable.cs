/*
 * A view whose highlight marks UIUtil shows and hides by index.
 */
using UnityEngine;

public interface IHighlightable
{
    GameObject GetHighlight(int index);
}
