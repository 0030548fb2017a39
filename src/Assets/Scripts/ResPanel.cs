using UnityEngine;

// The resources panel ("ResPanel" prefab) shown with the start-level and game-over dialogs:
// it holds the energy and diamonds panels, which keep themselves up to date.
public class ResPanel : MonoBehaviour
{
}
