/*
 * Styles one court marker on the multiplayer map from its Court data. Initialize picks a team,
 * prints the king's score and marks the court as local when the local player is king. The team
 * then sets the floor, line colours, key and logo sprites and a half-transparent outline. A local
 * king also gets a crown and a pulsing outline, and royal level 4 hides the outline.
 */
using UnityEngine;

public class MPMapCourt : MapCourt
{
  // References to instances
  public UILabel score;
  public UISprite shape;
  public UISprite floor;
  public UISprite leftKey;
  public UISprite rightKey;
  public UISprite threePointLine;
  public UISprite halfCourtLine;
  public UISprite logo;
  public UISprite outline;
  public GameObject crown;
  public GameObject colliderObject;

  public override void Initialize(Court court)
  {
    this.court = court;
    Team team = null;
    Promotion promotion = court.Promotion;
    PlayerCourt king = court.King;
    bool local = false;
    if (king != null)
    {
      // Pads the score to four digits, e.g. a score of 37 shows as "0037".
      score.text = king.score.ToString("D4");
      team = king.Player.FavoriteTeam;
      local = PlayerAgent.LocalPlayer.id == king.player;
    }

    // A promotion's team overrides the king's favourite team, and its atlas, loaded by the
    // promotion's code name, supplies the key and logo sprites.
    if (promotion != null)
    {
      team = promotion.Team;
      GameObject atlasObject = ResourcesAgent.Load("Promotions/" + 
                                             promotion.code_name,
                                             typeof(GameObject)) as GameObject;
      UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
      leftKey.atlas = atlas;
      rightKey.atlas = atlas;
      logo.atlas = atlas;
    }
    else if (court.royal_level > 0)
    {
      team = TeamAgent.FindTeamByShortName(Team.RoyalTeams[court.royal_level]);
    }
    // With no team, the sprites and colours keep whatever the prefab had.
    if (team != null)
    {
      floor.spriteName = "court_floor_wood";
      shape.color = team.edge_color;
      threePointLine.color = team.three_point_color;
      halfCourtLine.color = team.half_court_color;
      // Sprite names follow the team code name, e.g. code "abc" gives "court_floor_abc_box" and
      // "court_floor_abc_logo".
      string key = "court_floor_" + team.code_name + "_box";
      leftKey.spriteName = key;
      rightKey.spriteName = key;
      string logoKey = "court_floor_" + team.code_name + "_logo";
      logo.spriteName = logoKey;
      logo.MakePixelPerfect();
      outline.color = new Color(team.edge_color.r, team.edge_color.g, 
                                team.edge_color.b, 0.5f);
    }
    crown.active = local;
    if (local)
    {
      TweenColor tween = outline.GetComponent<TweenColor>();
      tween.from = outline.color;
      // The tween runs between the outline colour at alpha 0.3 and at alpha 1.0.
      tween.from.a = 0.3f;
      tween.to = tween.from;
      tween.to.a = 1.0f;
      tween.enabled = true;
    }
    if (court.royal_level == 4)
    {
      outline.enabled = false;
    }
  }
}
