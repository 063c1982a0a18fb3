/*
 * Keeps a slider showing the vertical scroll position of a scroll view, starting the view at its
 * top.
 */
using UnityEngine;
using UnityEngine.UI;

public class MySlider : MonoBehaviour {
  public Slider slider;
  public ScrollRect scrollRect;

  void Start() {
		// A normalized vertical position of 1 is the top of a ScrollRect.
		SetPosition(1);
  }

  public void SetPosition(float scrollValue) {
    scrollRect.verticalNormalizedPosition = scrollValue;
  }

  void Update() {
    // Copied every frame, so the slider follows the scroll view; nothing here moves the view when
    // the slider is dragged.
    slider.value = scrollRect.verticalNormalizedPosition;
  }
}
