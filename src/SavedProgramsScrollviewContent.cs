/*
 * Builds the saved-programs menu at start with one item per slot, sets each icon from the first
 * character of the GameManager's stored string, disables slots whose remaining text equals a fixed
 * marker, then hides the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavedProgramsScrollviewContent : MonoBehaviour {

    public SavedProgramMenuItem contentPrefab;
    public SavedProgramMenuItem[] programs = new SavedProgramMenuItem[Constants.NUM_SAVED_PROGRAMS];

    //Use this for initialization
    void Start() {
        for (int i = 0; i < Constants.NUM_SAVED_PROGRAMS; i++) {
            var item = Instantiate(contentPrefab) as SavedProgramMenuItem;
            item.transform.SetParent(transform);

            string s = MonoSingleton<GameManager>.Instance.savedPrograms[i];
            item.SetIcon(s[0]);
            item.EnableItem((s.Substring(1) == "NR;IB") ? false : true);

            programs[i] = item;
        }

        transform.parent.gameObject.SetActive(false);
    }

    public void UpdatePrograms() {
        // Replaces the array filled at start with the current children, in hierarchy order.
        programs = GetComponentsInChildren<SavedProgramMenuItem>();
    }

}
