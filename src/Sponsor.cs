/// <summary>
/// Plain sponsor record: names, popup texts, redeem address, background, bonus and a from_sponsor
/// flag.
/// </summary>
public class Sponsor : GPBase 
{
	#region Explicitly Declared Values
	public int id;
	public string display_name;
	public string code_name;
	public string about_popup;
	public string redeem_email;
	public string confirm_popup;
	public string redeem_popup;
	public string background;
	public int bonus;
    public bool from_sponsor;
	#endregion
}
