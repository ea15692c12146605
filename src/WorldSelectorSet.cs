/*
 * Holds the grid that lays out one page of world cards.
 */
using UnityEngine;

public class WorldSelectorSet : MonoBehaviour {

    public UIGrid uiGrid;

}
