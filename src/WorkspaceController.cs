using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target for the program canvas.
/// </summary>
public class WorkspaceController : MonoBehaviour, IDropHandler {
    private ProgramController pController;

    // Use this for initialization
    void Start() {
        pController = GetComponentInParent<ProgramController>();
    }

    public void OnDrop(PointerEventData data) {
        Debug.Log("WorkspaceController - OnDrop");

        // do nothing if number of block indicators is 0 or > 1

        // determine which prefab object was dropped
        GameObject dragElement = data.pointerDrag;
        // Matching is done on prefab clone names, so renaming either prefab stops drops from
        // working. A menu block is accepted only when exactly one row indicator is showing.
        if (dragElement.name == "MenuBlockPrefab(Clone)" && pController.numBlockIndicators == 1) {
            // find any row it might have overlapped with
            pController.dropInRow.OnDrop(data);
        } else if (dragElement.name == "SavedProgramPrefab(Clone)") {
            // load saved program onto canvas
            pController.LoadSavedProgram(dragElement);
        }
    }
}
