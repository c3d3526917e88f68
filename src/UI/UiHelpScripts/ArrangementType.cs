/*
 * Chooses a horizontal or vertical arrangement for UI elements.
 */
using UnityEngine;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public enum ArrangementType
    {
        Horizontal,
        Vertical
    }
}
