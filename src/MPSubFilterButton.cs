/*
 * Runs a nested filter menu that slides a button group in and out the same way as MPFilterButton,
 * but opens without alert or connection checks. The outro hook and Start hide the group, and
 * MPFilterButton closes each sub-menu when it closes itself.
 */
using UnityEngine;

class MPSubFilterButton : GPBehavior {
  public GameObject buttonGroup;
  bool isOpen;
  
  void Awake() {
    ViewElement viewElement =
      NGUITools.FindInParents<ViewElement>(gameObject);
    viewElement.onBeginOutro += DisableButtonGroup;
  }

  void Start() {
    DisableButtonGroup();
  }

  public void Toggle() {
    if (isOpen) Close();
    else Open();
  }

  public void Open() {
    isOpen = true;
    // Cancels a disable still pending from a recent Close, so the reopened group stays visible.
    CancelInvoke("DisableButtonGroup");
    NGUITools.SetActive(buttonGroup, true);
    AnimateTo.Target(buttonGroup, new Vector3(0.0f, 0.0f, 0.0f),
                     null, 0.2f, 0.0f, "AnimateTo", null, 1.0f, false);
  }

  public void Close() {
    // Makes Close a no-op when the menu is already closed, so closing the parent menu does not
    // animate closed sub-menus.
    if (!isOpen) return;
    isOpen = false;
    float delay = 0.2f;
    float time = delay;
    AnimateTo.Target(buttonGroup, new Vector3(240.0f, 0.0f, 0.0f), 
                     null, time, 0.0f, "AnimateTo", null, 1.0f, false);
    Invoke("DisableButtonGroup", delay);
  }

  void DisableButtonGroup() {
    NGUITools.SetActive(buttonGroup, false);
  }

  void OnClick() {
    Toggle();
  }
}
