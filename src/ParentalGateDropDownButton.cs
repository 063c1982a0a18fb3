using UnityEngine;

/// <summary>
/// A button of the birth-date gate's month, day or year list, whose GameObject name is its number.
/// </summary>
public class ParentalGateDropDownButton : MonoBehaviour {

    public void OnClick() {
        // The name is set when the gate fills its lists; the panel the button sits under tells the
        // list.
        ParentalGateController gate = GetComponentInParent<ParentalGateController>();
        GameObject panel = transform.parent.gameObject;
        if (panel == gate.monthPanel) {
            gate.OnIndivMonthClicked(int.Parse(gameObject.name));
        } else if (panel == gate.datePanel) {
            gate.OnIndivDateClicked(int.Parse(gameObject.name));
        } else {
            gate.OnIndivYearClicked(int.Parse(gameObject.name));
        }
    }
}
