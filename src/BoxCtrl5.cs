/// <summary>
/// SingleScene's fifth box (tag BALL5), with its own static move flags.
/// </summary>
public class BoxCtrl5 : SingleBoxCtrl<BoxCtrl5>
{
}
