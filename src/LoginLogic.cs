/*
 * Decides when and how the login screen appears and how it is left. ShowLogin picks the forced or
 * voluntary view from the caller's context, records that context in static state and pushes the
 * view under a tag. Start later reads that state to pick the blurb and hide buttons. LeaveFlow
 * ends the flow either through a one-shot callback or by popping by the tag.
 */
using UnityEngine;

public class LoginLogic : GPBehavior
{
  public const string tag = "LoginView";
  
  public enum Context
  {
    MPButton,
    FavoriteTeam,
    SuperCourtFilter,
    Options,
    Profile
  }
  
  public UILabel about;
  public GameObject registerItem;
  public GameObject laterItem;
  
  public UITable table;
  
  static LoginLogic.Context context;
  /// <summary>
  /// Set once any login view has been pushed and never reset here, so forced logins appear at most
  /// once.
  /// </summary>
  static bool shown;
  static bool voluntary;
  /// <summary>
  /// ShowLogin clears this, so a caller must assign it after ShowLogin returns true.
  /// </summary>
  public static System.Action onLeaveFlow = null;
  public static bool ShowLogin(LoginLogic.Context contextFromCaller)
  {
    System.Type showType;
    switch (contextFromCaller)
    {
      case Context.MPButton :
      case Context.FavoriteTeam :
        showType = typeof(LoginView);
        voluntary = false;
        break;
      case Context.SuperCourtFilter :
      case Context.Options :
      case Context.Profile :
        showType = typeof(VoluntaryLoginView);
        voluntary = true;
        break;
      default :
        showType = typeof(LoginView);
        voluntary = false;
        break;
    }
    // Forced contexts are skipped for registered players and after the first showing; voluntary
    // ones always push, e.g. Options opens VoluntaryLoginView even for a registered player.
    if (!voluntary)
    {
      if (PlayerAgent.LocalPlayer.registered)
        return false;
      if (shown)
        return false;
    }
    context = contextFromCaller;
    onLeaveFlow = null;
    ViewManager.Push(showType, false, null, null);
    ViewManager.Tag(tag);
    shown = true;
    return true;
  }
  
  public static void LeaveFlow()
  {
    // Runs the callback once and clears it; without a callback, the view stack is popped by the
    // tag set in ShowLogin.
    if (onLeaveFlow != null)
    {
      onLeaveFlow();
      onLeaveFlow = null;
    }
    else
      ViewManager.Pop(tag, true, null);
  }
  
  void Start()
  {
    switch (context)
    {
      case Context.MPButton :
      case Context.Options :
      case Context.Profile :
        about.text = ("Log-in to an existing account or register now " +
                      "to win cool MELTANIA prizes!").ToUpper();
        break;
      case Context.FavoriteTeam :
        about.text = ("Register now to pick your nickname " + 
                      "and begin your legacy!").ToUpper();
        break;
      case Context.SuperCourtFilter :
        about.text = ("Please register to play on Super Courts " +
                      "and win cool MELTANIA prizes and gear!").ToUpper();
        break;
    }
    // Hides registering for registered players and the "later" option on voluntary entry, then
    // repositions the table so the remaining items close up.
    if (PlayerAgent.LocalPlayer.registered)
      NGUITools.SetActive(registerItem, false);
    if (voluntary)
      NGUITools.SetActive(laterItem, false);
    table.Reposition();
  }
}
