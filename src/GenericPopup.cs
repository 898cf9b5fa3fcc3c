/*
 * Shows one popup at a time under UI Root. Show saves the title and body in static fields,
 * instantiates the popup element, and has InstanceShow run its intro, fill the labels in upper
 * case and darken the blocker. Dismiss fades the blocker out, runs the outro and calls onDismiss.
 * The static instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

internal class GenericPopup : GPBehavior {
   public UILabel title;
   public UILabel body;
   public GameObject blocker;
   private ViewElement element;
   private static string savedTitle = null;
   private static string savedBody;
   public static System.Action onDismiss;
   private static GenericPopup instance;
   public GenericPopup() {}
   public static void Show(string title, string body) {
      // The text is saved before the check, so a second Show while a popup is open stores the new
      // text but leaves the labels on screen unchanged.
      savedTitle = title;
      savedBody = body;
      if (instance != null) {
         instance.LogWarning("GenericPopup.Show() while currently shown!");
         return;
      }
      string elementPath = "Elements/Generic Popup Element";
      GameObject prefab = ResourcesAgent.Load(elementPath, null) as GameObject;
      GameObject newObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
      GameObject uiRoot = GameObject.Find("UI Root");
      newObj.transform.parent = uiRoot.transform;
      newObj.transform.localPosition = Vector3.zero;
      newObj.transform.localRotation = Quaternion.identity;
      newObj.transform.localScale = Vector3.one;
      NGUITools.SetActive(newObj, true);
      // This call depends on the new popup's Awake having set instance.
      instance.InstanceShow();
   }
   public static void Dismiss() {
      TweenColor.Begin(instance.blocker, 0.25f, new Color(0.0f, 0.0f, 0.0f, 0.0f));
      instance.element.Outro(ViewManager.Intent.Back);
      if (onDismiss != null)
         onDismiss();
   }
   private void Awake() {
      instance = this;
      element = GetComponent<ViewElement>();
   }
   private void InstanceShow() {
      element.Intro(ViewManager.Intent.Forward);
      instance.title.text = savedTitle.ToUpper();
      instance.body.text = savedBody.ToUpper();
      TweenColor.Begin(instance.blocker, 0.25f, new Color(0.0f, 0.0f, 0.0f, 0.75f));
   }
   private void OnDestroy() {
      instance = null;
   }
}
