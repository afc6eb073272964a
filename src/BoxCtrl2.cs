/// <summary>
/// SingleScene's second box (tag BALL2), with its own static move flags.
/// </summary>
public class BoxCtrl2 : SingleBoxCtrl<BoxCtrl2>
{
}
