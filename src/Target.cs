/// <summary>
/// Component with no members of its own beyond GPBehavior.
/// </summary>
public class Target : GPBehavior {
}
